/*
 * Tags an object so that beam hits on it or its children use this teleport behaviour.
 */
using UnityEngine;

namespace BELVONO.Teleporting
{
    public class TeleportingSurface : MonoBehaviour
    {
        public TeleportingSurfaceBehaviour behaviour;
    }
}
