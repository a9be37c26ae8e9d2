/*
 * Static shortcut that returns the interest point icon that GlobalReferences gives for an icon
 * type.
 */
namespace BELVONO.Scenarios
{
    public static class InterestPointFromIconType
    {
        public static InterestPointIcon GetInterestPointIcon(IconType radialProgressType)
        {
            return GlobalReferences.Instance.GetInterestPointIcon(radialProgressType);
        }
    }
}
