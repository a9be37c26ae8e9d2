/*
 * Handles beam teleportation of the player rig. While a hand's secondary button is held, Update
 * aims the beam from that hand and either highlights teleporting points or rates the hit surface;
 * release starts a move. Update then lerps the HMD feet position over teleportFrameCount frames
 * for as long as progress is not negative. Points can parent the rig while occupied, and Update
 * and the point handlers share the occupied point, focused point and colour state.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using BELVONO.Input;

namespace BELVONO.Teleporting
{
    public class Teleporting : MonoBehaviour
    {
        [Header("References")]
        public Beam beam;
        public GameObject target;
        public AudioClip teleportSound;

        [Header("Colors")]
        public Color allowColor = new Color(0.2f, 1.0f, 0.0f);
        public Color denyColor;
        public Color highlightColor;

        [Header("Behaviour")]
        public TeleportingSurfaceBehaviour defaultTeleportingBehaviour;
        /// <summary>
        /// Each frame of a move adds 1/teleportFrameCount to progress, so 5 gives steps of 0.2. A
        /// value of 0 makes the step infinite and ends the move on its first frame.
        /// </summary>
        public int teleportFrameCount = 5;
        public bool horizontalSurfacesOnly = true;
        public TeleportingPoint startingPoint;

        private Hand targetHand;

        /// <summary>
        /// A negative value means no move is running. Setting it to 0 starts a move, and Update
        /// sets it back to -1 once it reaches 1.
        /// </summary>
        private float progress = -1.0f;
        private Vector3 fromPos;
        private Vector3 toPos;

        /// <summary>
        /// The parent the rig had before a ParentAvatar point took it, restored when that point is
        /// left.
        /// </summary>
        private Transform originalParent;

        private TeleportingPoint occupiedPoint;
        private TeleportingPoint lastFocusedPoint;
        private Renderer targetRenderer;

        #region Initializing
        private void Start()
        {
            beam.Initialize();
            target.SetActive(false);

            targetRenderer = target.GetComponent<Renderer>();
            targetRenderer.sharedMaterial = new Material(targetRenderer.material); // Avoid changing asset material

            if (startingPoint != null) // the player will start from a starting point
            {
                // Focusing first puts the target on the point, and the teleport reads the target
                // position as its destination.
                OnTeleportingPointFocused(startingPoint);
                OnTeleportToTeleportingPoint(startingPoint);
            }
        }
        #endregion
        #region Beam-based teleportation
        /// <summary>
        /// Each frame runs three stages: pick the hand pressing its secondary button, aim and
        /// evaluate the beam for that hand, then advance any running move.
        /// </summary>
        private void Update()
        {
            // Search for hand-beam activation
            if (Player.Instance.LeftHand.secondaryButtonDown)
                targetHand = Player.Instance.LeftHand;
            else if (Player.Instance.RightHand.secondaryButtonDown)
                targetHand = Player.Instance.RightHand;

            // Trigger occupied point event
            if (occupiedPoint != null)
                occupiedPoint.OnPlayerStayAtPoint(Player.Instance);

            // targetHand stays set across frames until release, so the beam keeps following the
            // hand that started it.
            if (targetHand != null)
            {
                // Update beam
                beam.transform.position = targetHand.transform.position;
                beam.transform.rotation = targetHand.transform.rotation;

                // With no hit, the rest of this branch is skipped and the target keeps its last
                // position and colour.
                if (beam.UpdateSegments(out RaycastHit hit))
                {
                    // If we hit a teleporting point...
                    TeleportingPoint point = hit.collider.GetComponentInParent<TeleportingPoint>();
                    // Releasing while aimed at a point teleports there. The destination comes from
                    // the point's position and Offset, not from the hit point.
                    if (point)
                    {
                        // ...assign it and set it to the target's parent
                        OnTeleportingPointFocused(point);
                        if (targetHand.secondaryButtonUp)
                            OnTeleportToTeleportingPoint(point);
                    }
                    else
                    {
                        // Aiming away from a point ends its focus once, so OnPlayerStopFocusPoint
                        // fires a single time per focus.
                        if (lastFocusedPoint != null)
                        {
                            lastFocusedPoint.OnPlayerStopFocusPoint(Player.Instance);
                            lastFocusedPoint = null;
                        }

                        // Determine teleport behaviour of the surface
                        TeleportingSurfaceBehaviour behaviour = defaultTeleportingBehaviour;
                        // Surfaces without a TeleportingSurface on the hit object or its parents
                        // use defaultTeleportingBehaviour.
                        TeleportingSurface surface = hit.collider.GetComponentInParent<TeleportingSurface>();
                        if (surface != null)
                            behaviour = surface.behaviour;

                        // Update target
                        target.SetActive(true);
                        // The target sits on the hit point, while its up vector eases toward the
                        // normal by deltaTime × 20 per frame, about a third of the way each frame
                        // at 60 fps.
                        target.transform.position = hit.point;

                        // Update target up direction with smoothing
                        target.transform.up = Vector3.Lerp(target.transform.up, hit.normal, Time.deltaTime * 20.0f);

                        // We will check later on if we are still good and will teleport (setting this boolean to false)
                        bool canTeleport = true;
                        // In the default case with horizontalSurfacesOnly, the normal's dot with
                        // up must exceed 0.9, about 26 degrees of tilt. A 30-degree slope gives
                        // about 0.87 and is denied.
                        switch (behaviour)
                        {
                            case TeleportingSurfaceBehaviour.AlwaysAllow: break;
                            case TeleportingSurfaceBehaviour.AlwaysDeny: canTeleport = false; break;
                            default:
                                if (horizontalSurfacesOnly)
                                    if (Vector3.Dot(hit.normal, Vector3.up) <= 0.9f) // Never allow surfaces that isn't flat enough
                                        canTeleport = false;
                                break;
                        }

                        if (canTeleport)
                        {
                            // Release over an allowed surface starts a plain move to the hit
                            // point. Any occupied point is left first, restoring the rig's parent.
                            if (targetHand.secondaryButtonUp)
                            {
                                fromPos = Player.Instance.Hmd.FeetPosition;
                                toPos = hit.point;

                                PlayTeleportSound();
                                // With progress at 0, the move stage at the end of Update starts
                                // moving the feet in this same frame.
                                progress = 0.0f;
                                // Call the occupied point event
                                if (occupiedPoint != null)
                                {
                                    Player.Instance.transform.parent = originalParent;
                                    occupiedPoint.OnPlayerExitPoint(Player.Instance);
                                    occupiedPoint = null;
                                }
                            }

                            // The colour is requested every frame, but SetColor only applies
                            // changes.
                            SetColor(RayColor.Allow);
                        }
                        else
                        {
                            SetColor(RayColor.Deny);
                        }
                    }
                }

                // Release ends aiming whether or not a move started, hiding the beam and target
                // and freeing targetHand for the next press.
                if (targetHand.secondaryButtonUp)
                {
                    target.SetActive(false);
                    beam.Hide();
                    targetHand = null;
                }
            }

            // With 5 frames, progress steps by 0.2 and the feet are lerped at each value below 1.
            // The frame whose sum reaches 1 snaps to toPos and resets progress to -1.
            if (progress >= 0.0f)
            {
                // Update progress
                progress = progress + (1.0f / teleportFrameCount);

                // If still need to lerp
                if (progress < 1.0f)
                {
                    Player.Instance.Hmd.FeetPosition = Vector3.Lerp(fromPos, toPos, progress);
                    return;
                }

                Player.Instance.Hmd.FeetPosition = toPos;
                progress = -1.0f;
            }
        }
        #endregion
        #region Teleporting
        /// <summary>
        /// Places the target on the point's position and up direction, fires OnPlayerFocusPoint
        /// only when focus moves to a different point, and switches to the highlight colour.
        /// </summary>
        private void OnTeleportingPointFocused(TeleportingPoint teleportingPoint)
        {
            target.SetActive(true);
            target.transform.position = teleportingPoint.transform.position;
            target.transform.up = teleportingPoint.transform.up;

            // Trigger highlight event
            if (lastFocusedPoint != teleportingPoint)
                teleportingPoint.OnPlayerFocusPoint(Player.Instance);
            lastFocusedPoint = teleportingPoint;

            SetColor(RayColor.Highlight);
        }

        /// <summary>
        /// Ends the focus, then starts a move to the target position plus the point's Offset. The
        /// target must already sit on the point, as focusing ensures.
        /// </summary>
        private void OnTeleportToTeleportingPoint(TeleportingPoint teleportingPoint)
        {
            teleportingPoint.OnPlayerStopFocusPoint(Player.Instance);
            lastFocusedPoint = null;

            fromPos = Player.Instance.Hmd.FeetPosition;
            toPos = target.transform.position + teleportingPoint.Offset;
            if (teleportingPoint.UseHeadPosition)
            {
                // The HMD's height above its parent is subtracted, so a head 1.7 above the rig
                // lowers toPos.y by 1.7.
                toPos.y -= Player.Instance.Hmd.transform.position.y - Player.Instance.Hmd.transform.parent.position.y;
            }

            PlayTeleportSound();
            progress = 0.0f;
            // Leaving an occupied point restores the rig parent and fires its exit event first.
            if (occupiedPoint != null)
            {
                Player.Instance.transform.parent = originalParent;
                occupiedPoint.OnPlayerExitPoint(Player.Instance);
                occupiedPoint = null;
            }

            // originalParent is read only after any previous point was left, so it holds the
            // restored parent rather than the old point.
            if (teleportingPoint.ParentAvatar)
            {
                originalParent = Player.Instance.transform.parent;

                // Set player rig as a child of target
                Player.Instance.transform.parent = teleportingPoint.transform;
                occupiedPoint = teleportingPoint;
            }

            // Trigger teleport event
            teleportingPoint.OnPlayerTeleportedToPoint(Player.Instance);
        }
        #endregion
        #region Miscellaneous
        /// <summary>
        /// Starts as Invalid, the enum's default, so the first SetColor call always applies.
        /// </summary>
        private RayColor currentColor;

        private void SetColor(RayColor newColor)
        {
            // Skipping unchanged colours avoids reassigning the beam, material and particle
            // colours every frame.
            if (currentColor != newColor)
            {
                Color color = Color.white;

                currentColor = newColor;
                switch (currentColor)
                {
                    case RayColor.Allow: color = allowColor; break;
                    case RayColor.Deny: color = denyColor; break;
                    case RayColor.Highlight: color = highlightColor; break;
                    // Invalid, or any other value, leaves the colour white.
                    default: break;
                }

                beam.SetColor(color);
                if (targetRenderer)
                    targetRenderer.sharedMaterial.color = color;
                // Change particle colors
                ParticleSystem particle = target.GetComponent<ParticleSystem>();
                if (particle != null)
                {
                    // main is a struct that writes through to the particle system, so assigning
                    // startColor on the copy takes effect.
                    var settings = particle.main;
                    settings.startColor = color;
                }
            }
        }

        private void PlayTeleportSound()
        {
            if (teleportSound != null)
            {
                // The sound plays at the midpoint of the move. For feet at (0,0,0) and a
                // destination at (4,0,2), it plays at (2,0,1).
                Vector3 mid = fromPos + (toPos - fromPos) * 0.5f;
                AudioSource.PlayClipAtPoint(teleportSound, mid);
            }
        }
        #endregion

        /// <summary>
        /// Invalid is used only as currentColor's starting state.
        /// </summary>
        private enum RayColor
        {
            Invalid,
            Allow,
            Deny,
            Highlight
        }
    }
}
