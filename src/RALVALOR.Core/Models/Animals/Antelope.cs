/*
 * A hunted animal on the map whose state changes are both stored and pushed to observers: a
 * position held in a reactive property, plus subjects for movements, animation changes and
 * depletion. A caller starts a move with Move, which sets the position to the target at once. Each
 * later tick calls ContinueMovement until the movement reports it is done and is cleared. Animate
 * and Deplete record their state and tell their own subscribers.
 */
using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Pathfinding;
using UniRx;

namespace RALVALOR.Core.Models.Animals
{
    public class Antelope : IAnimal
    {
        /// <summary>
        /// A reactive property, so subscribers get the current position on subscribe and are not
        /// notified when a move ends on the same position; OnMovedAsObservable still fires in that
        /// case.
        /// </summary>
        private readonly ReactiveProperty<Position> _currentPosition;
        private readonly ReactiveProperty<BehaviourStep> _currentBehaviourStep = new(BehaviourStep.None);
        private readonly Subject<Movement> _moved = new();
        private readonly Subject<AnimalAnimation> _animation = new();
        private readonly Subject<Unit> _depleted = new();

        public Antelope(int id, Position position, VisibilityStatus visibility)
        {
            Id = id;
            _currentPosition = new ReactiveProperty<Position>(position);
            Visibility = new SubjectVisibility(visibility);
        }

        public int Id { get; }

        public Position CurrentPosition => _currentPosition.Value;

        public Movement? CurrentMovement { get; private set; }

        public AnimalAnimation? CurrentAnimation { get; private set; }

        public SubjectVisibility Visibility { get; }

        public bool IsDepleted { get; private set; }

        /// <summary>
        /// Each call emits again, so calling it twice notifies subscribers twice.
        /// </summary>
        public void Deplete()
        {
            IsDepleted = true;
            _depleted.OnNext(Unit.Default);
        }

        public void Move(Movement movement)
        {
            // CurrentMovement is set before the position changes, so position subscribers already
            // read the new movement.
            CurrentMovement = movement;
            _currentPosition.Value = movement.To;
            _moved.OnNext(movement);
        }

        /// <summary>
        /// A tick of the current step passes.
        /// </summary>
        public void ContinueMovement()
        {
            // No-op while no movement is running; Continued yields the next tick's movement, and
            // once that reports IsDone the property goes back to null.
            if (CurrentMovement is { } movement)
            {
                Movement continued = movement.Continued();
                CurrentMovement = continued.IsDone ? null : continued;
            }
        }

        public void Animate(AnimalAnimation animation)
        {
            // Repeating the current animation emits nothing, so subscribers only see real changes.
            if (CurrentAnimation != animation)
            {
                CurrentAnimation = animation;
                _animation.OnNext(animation);
            }
        }

        public IObservable<Position> OnCurrentPositionChangedAsObservable() => _currentPosition;

        public IObservable<BehaviourStep> OnCurrentBehaviourStepChangedAsObservable() => _currentBehaviourStep;

        public IObservable<Movement> OnMovedAsObservable() => _moved;

        public IObservable<AnimalAnimation> OnAnimationAsObservable() => _animation;

        public IObservable<Unit> OnDepletedAsObservable() => _depleted;
    }
}
