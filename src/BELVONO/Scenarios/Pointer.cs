using UnityEngine;
using BELVONO.Input;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// An arrow pointing at something in the scene, coloured and turned as its add-on sets it,
    /// optionally towards the player.
    /// </summary>
    public class Pointer : MonoBehaviour
    {
        private Vector3 rotationOffset;
        private bool lookAtPlayer, ignoreAxisX, ignoreAxisY, ignoreAxisZ;

        public Pointer SetColor(Color color)
        {
            foreach (Renderer part in GetComponentsInChildren<Renderer>())
                part.material.color = color;
            return this;
        }

        public Pointer SetPositionOffset(Vector3 offset)
        {
            transform.position += offset;
            return this;
        }

        /// <summary>
        /// With lookAtPlayer the pointer turns towards the head every update, with the ignored
        /// axes of that turn left at zero; the offset is added to the angles either way.
        /// </summary>
        public Pointer SetRotationOffset(Vector3 rotation, bool lookAtPlayer, bool ignoreAxisX, bool ignoreAxisY, bool ignoreAxisZ)
        {
            rotationOffset = rotation;
            this.lookAtPlayer = lookAtPlayer;
            this.ignoreAxisX = ignoreAxisX;
            this.ignoreAxisY = ignoreAxisY;
            this.ignoreAxisZ = ignoreAxisZ;
            Update();
            return this;
        }

        private void Update()
        {
            Vector3 angles = Vector3.zero;
            if (lookAtPlayer)
            {
                angles = Quaternion.LookRotation(Player.Instance.Hmd.transform.position - transform.position).eulerAngles;
                angles = new Vector3(ignoreAxisX ? 0 : angles.x, ignoreAxisY ? 0 : angles.y, ignoreAxisZ ? 0 : angles.z);
            }
            transform.rotation = Quaternion.Euler(angles + rotationOffset);
        }
    }
}
