/*
 * A task that completes when a tool enters any listed snap spot or, with requireOccupied false,
 * leaves one; if specificTool is set, only that tool counts. If a spot already matches at start,
 * the task completes immediately without subscribing. Otherwise it subscribes to every spot's
 * enter and leave streams and disposes of those subscriptions in OnComplete.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using BELVONO.Scenarios;

namespace BELVONO.Scenarios
{
    public class ToolSnapSpotTask : Task
    {
        [SerializeField] private ToolSnapSpot[] snapSpots;
        [SerializeField] private bool requireOccupied;
        [SerializeField] private Tool specificTool;

        private DisposeBag disposeBag;

        public override void StartProcess()
        {
            base.StartProcess();

            if(snapSpots.Any(snapSpot => snapSpot.Occupied == requireOccupied && (!specificTool || specificTool == snapSpot.SnappedTool)))
            {
                FullfillProgress();
                return;
            }

            disposeBag = new DisposeBag();

            
            // Entry events complete the task only when occupancy is required; leave events, below,
            // only when it is not.
            snapSpots.ForEach(snapSpot => {
                disposeBag.Add(
                    snapSpot.ToolEnteredStream
                    .Where(_ => requireOccupied)
                    .Where(tool => specificTool == null || specificTool == tool)
                    .Subscribe(_ => FullfillProgress()));
            });
            snapSpots.ForEach(snapSpot => {
                disposeBag.Add(
                    snapSpot.ToolLeftStream
                    .Where(_ => !requireOccupied)
                    .Where(tool => specificTool == null || specificTool == tool)
                    .Subscribe(_ => FullfillProgress()));
            });
        }

        protected override void OnComplete(bool completedCorrectly)
        {
            base.OnComplete(completedCorrectly);
            // disposeBag stays null when the early return above skipped subscribing, hence the
            // null check.
            disposeBag?.Dispose();
        }
    }
}
