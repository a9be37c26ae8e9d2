// Stand-in for SimpleJSON's node types (the JSON class itself is the project's own), parsed and written with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// No == operator is defined here, so a missing key or a JSON null read through the indexer is
    /// a real object and node == null is false. In SimpleJSON the same test is true for both.
    /// </summary>
    public abstract class JSONNode
    {
        public virtual string Value { get => ""; }
        public virtual IEnumerable<JSONNode> Children => Enumerable.Empty<JSONNode>();

        /// <summary>A missing key reads as a null node, as SimpleJSON's lazy nodes do.</summary>
        public virtual JSONNode this[string key] { get => JSONNull.Instance; set { } }

        public virtual void Add(string key, JSONNode item) { }
        public void Add(JSONNode item) => Add(null, item);

        public virtual double AsDouble
        {
            get => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0.0;
        }
        public long AsLong
        {
            get => long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : (long)AsDouble;
        }
        public virtual bool AsBool
        {
            get => bool.TryParse(Value, out var v) ? v : !string.IsNullOrEmpty(Value);
        }

        public static JSONNode Parse(string aJSON)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using var doc = JsonDocument.Parse(aJSON, options);
            return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (var p in e.EnumerateObject())
                        obj.Add(p.Name, From(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (var item in e.EnumerateArray())
                        arr.Add(From(item));
                    return arr;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return JSONNull.Instance;
            }
        }

        internal abstract void Write(Utf8JsonWriter writer);

        public override string ToString()
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(writer);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static implicit operator JSONNode(string s) => s == null ? JSONNull.Instance : new JSONString(s);
        public static implicit operator JSONNode(long n) => new JSONNumber(n);
        public static implicit operator JSONNode(bool b) => new JSONBool(b);
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
        readonly List<string> order = new List<string>();

        public override IEnumerable<JSONNode> Children => order.Select(k => dict[k]).ToArray();

        public override JSONNode this[string key]
        {
            get => dict.TryGetValue(key, out var v) ? v : JSONNull.Instance;
            set => Add(key, value);
        }

        /// <summary>Replaces an existing key; a null key adds under a new unique name, as SimpleJSON does.</summary>
        public override void Add(string key, JSONNode item)
        {
            key ??= Guid.NewGuid().ToString();
            if (!dict.ContainsKey(key))
                order.Add(key);
            dict[key] = item ?? JSONNull.Instance;
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (var k in order)
            {
                writer.WritePropertyName(k);
                dict[k].Write(writer);
            }
            writer.WriteEndObject();
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override IEnumerable<JSONNode> Children => list.ToArray();

        public override void Add(string key, JSONNode item) => list.Add(item ?? JSONNull.Instance);

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (var n in list)
                n.Write(writer);
            writer.WriteEndArray();
        }
    }

    public class JSONString : JSONNode
    {
        string data;

        public JSONString(string aData) => data = aData;
        public override string Value { get => data; }
        internal override void Write(Utf8JsonWriter writer) => writer.WriteStringValue(data);
    }

    public class JSONNumber : JSONNode
    {
        double data;

        public JSONNumber(double aData) => data = aData;
        public override string Value
        {
            get => data.ToString("R", CultureInfo.InvariantCulture);
        }
        public override double AsDouble { get => data; }
        internal override void Write(Utf8JsonWriter writer) => writer.WriteNumberValue(data);
    }

    public class JSONBool : JSONNode
    {
        bool data;

        public JSONBool(bool aData) => data = aData;
        public override string Value { get => data ? "true" : "false"; }
        public override bool AsBool { get => data; }
        internal override void Write(Utf8JsonWriter writer) => writer.WriteBooleanValue(data);
    }

    /// <summary>
    /// Value stays empty for a JSON null here. SimpleJSON's JSONNull gives "null".
    /// </summary>
    public class JSONNull : JSONNode
    {
        internal static readonly JSONNull Instance = new JSONNull();

        public override bool AsBool { get => false; }
        internal override void Write(Utf8JsonWriter writer) => writer.WriteNullValue();
    }
}
