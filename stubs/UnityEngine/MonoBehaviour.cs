// Stand-in for Unity's MonoBehaviour: a script whose messages (Awake, OnEnable, Start, Update...) the frame loop sends, and its coroutines.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;

        internal void Wake()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            if (!awake)
            {
                awake = true;
                Host.Call(this, "Awake");
            }
            if (enabledFlag && !live && !destroyed && gameObject.activeInHierarchy)
            {
                live = true;
                Host.Call(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!live) return;
            live = false;
            Host.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
    }
}
