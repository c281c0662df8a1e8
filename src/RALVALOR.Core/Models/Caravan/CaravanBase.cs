/*
 * Moves a caravan along a list of movements through DoTick: a movement in progress is continued
 * until it reports done, then the next one starts and the position jumps straight to its target.
 * After the last movement the caravan stops, stands and reports Arrived, or Returned if it is
 * heading back. TurnBack swaps in a new way and starts again from its first movement. Destroy only
 * sets a flag and notifies observers. Position, moves, status changes and destruction are each
 * published as streams.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Pathfinding;
using UniRx;

namespace RALVALOR.Core.Models.Caravan
{
    /// <summary>
    /// A caravan follows its way one step per movement, with the ticks; at the end it has arrived, or returned
    /// once it has turned back.
    /// </summary>
    public abstract class CaravanBase : ICaravan
    {
        private readonly ReactiveProperty<Position> _currentPosition;
        private readonly Subject<Movement> _moved = new();
        private readonly Subject<Unit> _destroyed = new();
        private readonly Subject<(ICaravan, CaravanStatus)> _statusChanged = new();
        private IReadOnlyList<Movement> _way;
        /// <summary>
        /// At -1 no movement has been taken yet; DoTick raises it before indexing, so the first
        /// movement taken is index 0.
        /// </summary>
        private int _step = -1;
        /// <summary>
        /// Cleared at the end of the way, so later ticks do nothing until TurnBack sets it again.
        /// </summary>
        private bool _underway = true;

        protected CaravanBase(int id, QuadrantId destination, Position start, IReadOnlyList<Movement> way,
            IResourceStorage resourceStorage, bool headingBack)
        {
            Id = id;
            Destination = destination;
            _way = way;
            ResourceStorage = resourceStorage;
            IsHeadingBack = headingBack;
            _currentPosition = new ReactiveProperty<Position>(start);
        }

        public int Id { get; }

        public abstract CaravanType Type { get; }

        public Position CurrentPosition => _currentPosition.Value;

        public Movement? CurrentMovement { get; private set; }

        public QuadrantId Destination { get; }

        public Ox Ox { get; } = new();

        public IResourceStorage ResourceStorage { get; }

        public CaravanStatus Status { get; private set; } = CaravanStatus.Departed;

        public bool IsDestroyed { get; private set; }

        public bool IsHeadingBack { get; private set; }

        /// <summary>
        /// A tick passes: the current step goes on, or the next one starts, or the caravan reaches the end of its way.
        /// </summary>
        public void DoTick()
        {
            if (!_underway)
            {
                return;
            }

            // While Continued reports the movement not done, the tick ends here and the caravan
            // stays on its current step.
            if (CurrentMovement is { } movement)
            {
                CurrentMovement = movement.Continued();
                if (!CurrentMovement.Value.IsDone)
                {
                    return;
                }
            }

            // The tick that finishes a movement also starts the next, so no idle tick falls
            // between steps. With a way of 2, the step goes to 0 and then 1, and the tick that
            // finishes movement 1 reaches the end. An empty way gives -1 < -1, so the first tick
            // ends the way.
            if (_step < _way.Count - 1)
            {
                _step++;
                var next = _way[_step];
                CurrentMovement = next;
                // The position takes the movement's target as soon as the movement starts, not
                // when it finishes.
                _currentPosition.Value = next.To;
                Ox.Animate(OxAnimation.Walk);
                _moved.OnNext(next);
                return;
            }

            _underway = false;
            CurrentMovement = null;
            Ox.Animate(OxAnimation.Stand);
            ChangeStatus(IsHeadingBack ? CaravanStatus.Returned : CaravanStatus.Arrived);
        }

        /// <summary>
        /// Sets off back home along the way.
        /// </summary>
        public void TurnBack(IReadOnlyList<Movement> way)
        {
            // CurrentMovement is not cleared, so a movement still in progress is finished before
            // the new way's first one starts. Status keeps its old value until the new way ends.
            _way = way;
            _step = -1;
            _underway = true;
            IsHeadingBack = true;
        }

        public void Destroy()
        {
            // DoTick does not check this flag, so ticking goes on unless the caller stops it.
            IsDestroyed = true;
            _destroyed.OnNext(Unit.Default);
        }

        public IObservable<Position> OnCurrentPositionChangedAsObservable()
        {
            return _currentPosition;
        }

        /// <summary>
        /// A caravan carries out no behaviour steps of its own.
        /// </summary>
        public IObservable<BehaviourStep> OnCurrentBehaviourStepChangedAsObservable()
        {
            return Observable.Return(BehaviourStep.None);
        }

        public IObservable<Movement> OnMovedAsObservable()
        {
            return _moved;
        }

        public IObservable<Unit> OnDestroyedAsObservable()
        {
            return _destroyed;
        }

        public IObservable<(ICaravan Caravan, CaravanStatus Status)> OnStatusChangedAsObservable()
        {
            return _statusChanged;
        }

        private void ChangeStatus(CaravanStatus status)
        {
            Status = status;
            _statusChanged.OnNext((this, status));
        }
    }
}
