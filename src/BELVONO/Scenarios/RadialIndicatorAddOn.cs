/*
 * Spawns the shared radial particle effect at a target transform plus an offset when started. It
 * tints the effect with the colour tied to an icon type and sets its shape radius, and any stop
 * destroys it.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class RadialIndicatorAddOn : AddOn
    {
        [SerializeField]
        public float radius;

        [SerializeField]
        private IconType ColorFromIcon;

        [SerializeField]
        private Vector3 offset;

        [SerializeField]
        private Transform overrideTransform;

        private ParticleSystem effect;

        public override void StartAddOn()
        {
            var target = overrideTransform ? overrideTransform : transform;
            effect = Instantiate(GlobalReferences.Instance.RadialEffectPrefab, target.position + offset, target.rotation, target);
            // The main and shape modules are structs that write through to the particle system, so
            // setting fields on these copies changes the effect.
            var main = effect.main;
            main.startColor = GlobalReferences.Instance.GetIconColor(ColorFromIcon);
            var shape = effect.shape;
            shape.radius = radius;
        }

        public override void StopAddOn()
        {
            Destroy(effect.gameObject);
        }

        public override void ForceStopAddOn()
        {
            Destroy(effect.gameObject);
        }
    }
}
