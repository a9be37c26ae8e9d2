using UnityEngine;

namespace BELVONO.Scenarios
{
    public enum IconType
    {
        Eye
    }

    /// <summary>
    /// Scene-wide prefabs and icons the scenario add-ons share.
    /// </summary>
    public class GlobalReferences : MonoBehaviour
    {
        public static GlobalReferences Instance { get; private set; }

        [SerializeField] private Pointer pointerPrefab;
        [SerializeField] private ParticleSystem radialEffectPrefab;
        [SerializeField] private InterestPointIcon interestPointIconPrefab;

        /// <summary>
        /// One icon and colour per IconType, in the enum's order.
        /// </summary>
        [SerializeField] private ColorIcon[] icons = new ColorIcon[0];

        public Pointer PointerPrefab => pointerPrefab;
        public ParticleSystem RadialEffectPrefab => radialEffectPrefab;

        private void Awake()
        {
            Instance = this;
        }

        public Color GetIconColor(IconType iconType)
        {
            return icons[(int)iconType].color;
        }

        /// <summary>
        /// A new icon on every call, so its user may destroy it.
        /// </summary>
        public InterestPointIcon GetInterestPointIcon(IconType iconType)
        {
            InterestPointIcon icon = Instantiate(interestPointIconPrefab);
            icon.SetIcon(icons[(int)iconType]);
            return icon;
        }
    }
}
