using UnityEngine;

namespace BELVONO.ErgoON.Edytor
{
    /// <summary>
    /// Highlight drawn around an object's renderers in one colour while the component is enabled.
    /// </summary>
    public class Outline : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>
        /// The object's outline, added (hidden) on first use.
        /// </summary>
        public static Outline GetOutline(GameObject target)
        {
            var outline = target.GetComponent<Outline>();
            if(outline == null)
            {
                outline = target.AddComponent<Outline>();
                outline.enabled = false;
            }
            return outline;
        }

        public Outline SetColor(Color color)
        {
            this.color = color;
            return this;
        }

        public void Show()
        {
            enabled = true;
        }

        public void Hide()
        {
            enabled = false;
        }
    }
}
