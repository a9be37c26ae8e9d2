// Stand-in for Unity's ParticleSystem: module settings and play state (playing once created and active, as with Unity's play on awake), no particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing = true;
        MinMaxGradient startColor = Color.white;
        float radius = 1f;

        public bool isPlaying => playing && gameObject.activeInHierarchy;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public void Play(bool withChildren = true)
        {
            playing = true;
        }

        public void Stop(bool withChildren = true)
        {
            playing = false;
        }

        /// <summary>Like Unity's modules, a copy still writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

            public float radius { get => ps.radius; set => ps.radius = value; }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) : this() { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
