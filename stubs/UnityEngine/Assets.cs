// Stand-in for Unity's Sprite, audio and animation assets and AudioSource: plain state, no sound or animation is played.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Unity plays the clip on a temporary object; nothing is heard here.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }
}
