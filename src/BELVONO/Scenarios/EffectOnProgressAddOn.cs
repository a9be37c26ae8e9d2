/*
 * Plays a particle effect while scenario progress moves in the chosen directions and stops it
 * otherwise. StartAddOn spawns the effect as a child and stops it at once. Each update compares
 * progress with the previous value, and StopAddOn destroys the effect.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class EffectOnProgressAddOn : AddOn
    {
        [SerializeField]
        private ParticleSystem effectPrefab;

        [SerializeField]
        private bool playOnProgressIncrease = true;
        [SerializeField]
        private bool playOnProgressDecrease = false;

        private ParticleSystem effect;

        private float lastProgress;

        public override void StartAddOn()
        {
            base.StartAddOn();
            effect = Instantiate(effectPrefab, transform.position, transform.rotation, transform);
            StopEffect();
        }

        public override void UpdateAddOn(float progress)
        {
            base.UpdateAddOn(progress);

            // For example, going from 0.4 to 0.5 plays the effect when playOnProgressIncrease is
            // set, and an unchanged value stops it. Since lastProgress starts at 0, the first
            // update above 0 counts as an increase.
            if ((lastProgress < progress && playOnProgressIncrease) ||
                (lastProgress > progress && playOnProgressDecrease))
                PlayEffect();
            else
                StopEffect();

            lastProgress = progress;
        }

        public override void StopAddOn()
        {
            base.StopAddOn();
            // Destroys the instantiated effect's GameObject.
            Destroy(effect.gameObject);
        }

        private void PlayEffect()
        {
            if (!effect.isPlaying)
                effect.Play();
        }

        private void StopEffect()
        {
            if (effect.isPlaying)
                effect.Stop();
        }
    }
}
