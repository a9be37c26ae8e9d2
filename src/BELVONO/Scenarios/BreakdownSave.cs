/*
 * Reads and writes a breakdown save as one JSON object holding name, timestamp, hideInGame and an
 * entries array whose items carry uuid, name and isBroken. SaveToFile writes those same keys, so a
 * saved file loads back into the same values. Filename must be set before either call, because the
 * path is built from it.
 */
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using BELVONO.Utils;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// A named set of breakdown states, stored as JSON in the Breakdowns folder.
    /// </summary>
    public class BreakdownSave
    {
        public string Name { get; set; }
        public string Filename { get; set; }
        public long Timestamp { get; set; }
        public bool HideInGame { get; set; }

        /// <summary>
        /// LoadFromFile replaces this list with a new one instead of clearing it, so a caller still
        /// holding the old list keeps the old entries.
        /// </summary>
        public List<IBreakdownEntry> entries = new List<IBreakdownEntry>();

        /// <summary>
        /// Built again on every access, so a change of Filename applies to the next load or save.
        /// </summary>
        private string FilePath => PathUtils.GetPath(Filename, "Breakdowns");

        /// <summary>
        /// False when the file is missing or unreadable; the save is then left as it was.
        /// </summary>
        public bool LoadFromFile()
        {
            if (!File.Exists(FilePath))
                return false;
            try
            {
                JSONNode json = JSON.Parse(File.ReadAllText(FilePath));
                // Entries are gathered in a separate list and assigned only after the loop ends,
                // so a parse error in one entry leaves the previous entries in place.
                List<IBreakdownEntry> loaded = new List<IBreakdownEntry>();
                foreach (JSONNode entry in json["entries"].Children)
                    loaded.Add(new BreakdownEntry(entry["uuid"].Value, entry["name"].Value, entry["isBroken"].AsBool));
                Name = json["name"].Value;
                Timestamp = json["timestamp"].AsLong;
                HideInGame = json["hideInGame"].AsBool;
                entries = loaded;
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("Breakdown save " + Filename + " could not be read: " + e.Message);
                return false;
            }
        }

        public void SaveToFile()
        {
            JSONArray array = new JSONArray();
            foreach (IBreakdownEntry entry in entries)
            {
                JSONObject node = new JSONObject();
                node["uuid"] = entry.Uuid;
                node["name"] = entry.Name;
                node["isBroken"] = entry.IsBroken;
                array.Add(node);
            }
            JSONObject json = new JSONObject();
            json["name"] = Name;
            json["timestamp"] = Timestamp;
            json["hideInGame"] = HideInGame;
            json["entries"] = array;
            // The whole file is overwritten. Unlike LoadFromFile, write errors are not caught here
            // and reach the caller.
            File.WriteAllText(FilePath, json.ToString());
        }
    }
}
