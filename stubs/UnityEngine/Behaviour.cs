// Stand-in for Unity's Behaviour: a Component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour b)
                {
                    if (value) b.Wake(); else b.Sleep();
                }
            }
        }
    }
}
