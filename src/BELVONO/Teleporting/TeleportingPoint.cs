using System;
using UnityEngine;
using BELVONO.Input;

namespace BELVONO.Teleporting
{
    /// <summary>
    /// A spot the beam can pick as a destination. Teleporting tells it when the player focuses,
    /// arrives, stays and leaves; it keeps the occupancy and raises the enter and exit events.
    /// </summary>
    public class TeleportingPoint : MonoBehaviour
    {
        [SerializeField] private Vector3 offset;
        [SerializeField] private bool useHeadPosition;
        [SerializeField] private bool parentAvatar;

        public event Action<Player> OnPlayerEnter;
        public event Action<Player> OnPlayerExit;

        public Vector3 Offset => offset;
        public bool UseHeadPosition => useHeadPosition;
        public bool ParentAvatar => parentAvatar;

        public bool IsFocused { get; private set; }
        public bool IsOccupied { get; private set; }

        public void OnPlayerFocusPoint(Player player)
        {
            IsFocused = true;
        }

        public void OnPlayerStopFocusPoint(Player player)
        {
            IsFocused = false;
        }

        public void OnPlayerTeleportedToPoint(Player player)
        {
            IsOccupied = true;
            OnPlayerEnter?.Invoke(player);
        }

        public void OnPlayerStayAtPoint(Player player)
        {
            IsOccupied = true;
        }

        public void OnPlayerExitPoint(Player player)
        {
            IsOccupied = false;
            OnPlayerExit?.Invoke(player);
        }
    }
}
