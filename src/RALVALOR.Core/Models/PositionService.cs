/*
 * Relays hovered and focused map positions from callers to subscribers, each through its own
 * subject.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models
{
    public class PositionService : IPositionService
    {
        private readonly Subject<Position> _hovered = new();
        private readonly Subject<Position> _focused = new();

        public void Hover(Position position) => _hovered.OnNext(position);

        public void Focus(Position position) => _focused.OnNext(position);

        /// <summary>
        /// DistinctUntilChanged runs per subscription, so each subscriber skips only repeats of its
        /// own last value. A plain Subject replays nothing to new subscribers.
        /// </summary>
        public IObservable<Position> OnPositionHoveredAsObservable() => _hovered.DistinctUntilChanged();

        public IObservable<Position> OnPositionFocusedAsObservable() => _focused.DistinctUntilChanged();
    }
}
