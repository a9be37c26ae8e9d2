/*
 * A task tied to one teleporting point that completes when the player enters or leaves it,
 * depending on requiredAction. The point's event handlers only set a flag; the next update turns
 * that flag into completion.
 */
using UniRx;
using UnityEngine;
using BELVONO.Teleporting;

namespace BELVONO.Scenarios
{
    public class TeleportTrigger : Task
    {
        public enum TeleportingEventType
        { 
            Enter,
            Exit 
        }

        [SerializeField] TeleportingPoint teleportingPoint;
        [SerializeField] TeleportingEventType requiredAction;

        /// <summary>
        /// Only ever set to true in this class, never reset.
        /// </summary>
        private bool fulfilled = false;

        public override void StartProcess()
        {
            base.StartProcess();
            if(requiredAction == TeleportingEventType.Enter)
            {
                teleportingPoint.OnPlayerEnter += (_) => fulfilled = true;
                // A point already occupied at start counts as entered, so the task completes on
                // its first update without a new teleport.
                if(teleportingPoint.IsOccupied)
                {
                    fulfilled = true;
                }
            }
            if(requiredAction == TeleportingEventType.Exit)
            {
                teleportingPoint.OnPlayerExit += (_) => fulfilled = true;
                // Likewise, a point already empty at start counts as left.
                if(!teleportingPoint.IsOccupied)
                {
                    fulfilled = true;
                }
            }

        }

        public override void UpdateProcess()
        {
            base.UpdateProcess();
            if(fulfilled)
            {
                FullfillProgress();
            }
        }
    }
}
