/*
 * Holds one tile's exploration status, starting as Hidden, and raises a before-and-after event on
 * every real change.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.Exploration
{
    public class TileExploration : ITileExploration
    {
        private readonly Subject<(TileExplorationStatus From, TileExplorationStatus To)> _statusChanged = new();

        public TileExplorationStatus Status { get; private set; } = TileExplorationStatus.Hidden;

        public IObservable<(TileExplorationStatus From, TileExplorationStatus To)> OnStatusChangedAsObservable()
        {
            return _statusChanged;
        }

        /// <summary>
        /// The status before, if it changed.
        /// </summary>
        internal TileExplorationStatus? Change(TileExplorationStatus status)
        {
            // Returns null if nothing changed, so callers can skip their bookkeeping. Hidden to
            // Visible returns Hidden; Visible to Seen returns null, because Seen has the same
            // value as Visible.
            TileExplorationStatus from = Status;
            if (from == status)
            {
                return null;
            }

            Status = status;
            _statusChanged.OnNext((from, status));
            return from;
        }
    }
}
