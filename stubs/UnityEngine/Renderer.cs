// Stand-in for Unity's renderers, Shader and Material: plain state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// In Unity this is true only while some camera sees the renderer; this stub just checks
        /// that the renderer is enabled on an active object.
        /// </summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => Materials()[0] = value;
        }

        /// <summary>The first get gives this renderer its own copy of the shared material, as Unity does.</summary>
        public Material material => Materials()[0] = Own(Materials()[0]);

        Material[] Materials()
        {
            if (m_Materials.Length == 0)
                m_Materials = new Material[1];
            return m_Materials;
        }

        Material Own(Material m)
        {
            if (m != null && m.owner == this)
                return m;
            var copy = m == null ? new Material(Shader.Find("Standard")) : new Material(m);
            copy.name = (m == null ? "Default-Material" : m.name) + " (Instance)";
            copy.owner = this;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
        public bool allowOcclusionWhenDynamic { get; set; } = true;
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set { m_Mesh = value; }
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>Every name is found: there are no shader files here.</summary>
        public static Shader Find(string name)
        {
            // Unity returns null for a shader name it doesn't know; this stub makes a new Shader
            // for any name, null included.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        readonly HashSet<string> keywords = new HashSet<string>();
        int m_RenderQueue = -1;

        /// <summary>
        /// The shader argument is dropped, so the material keeps no shader and starts with only
        /// _Color set to white, whatever properties that shader would define in Unity.
        /// </summary>
        public Material(Shader shader)
        {
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            tags = new Dictionary<string, string>(source.tags);
            keywords = new HashSet<string>(source.keywords);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        /// <summary>-1 means the shader's queue, Geometry (2000) here.</summary>
        public int renderQueue { get => m_RenderQueue == -1 ? 2000 : m_RenderQueue; set => m_RenderQueue = value; }

        public void SetOverrideTag(string tag, string val) => tags[tag] = val;
        public void SetInt(string name, int value) => floats[name] = value;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var v) ? v : new Color(0, 0, 0, 0);
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var v) ? v : null;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
    public enum AmbientMode { Skybox = 0, Flat = 3 }
}
