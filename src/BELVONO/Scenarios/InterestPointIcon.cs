/*
 * SetIcon sets the look and SetTarget sets what the icon follows. From then on, Update keeps the
 * icon at the target's position plus a world-space offset every frame. Progress fill and text are
 * set separately by whatever drives the icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// A floating icon that follows its target and fills with a task's progress.
    /// </summary>
    public class InterestPointIcon : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image progress;
        [SerializeField] private Text text;

        private Transform target;
        private Vector3 offset;

        public void SetIcon(ColorIcon colorIcon)
        {
            icon.sprite = colorIcon.icon;
            icon.color = colorIcon.color;
            // The progress image takes the icon's colour so the fill matches it.
            progress.color = colorIcon.color;
        }

        public void SetTarget(Transform target, Vector3 offset)
        {
            this.target = target;
            this.offset = offset;
            // Update is called at once so the icon moves to its target immediately instead of one
            // frame later.
            Update();
        }

        public void SetScale(float scale)
        {
            transform.localScale = Vector3.one * scale;
        }

        public void SetText(string message)
        {
            text.text = message;
        }

        /// <summary>
        /// Fills the radial progress image, 0 empty and 1 full.
        /// </summary>
        public void UpdateIcon(float value)
        {
            progress.fillAmount = value;
        }

        private void Update()
        {
            // With no target, or once the target is destroyed, the icon stays where it last was.
            if (target != null)
                transform.position = target.position + offset;
        }
    }
}
