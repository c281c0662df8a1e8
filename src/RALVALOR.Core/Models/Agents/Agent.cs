using System;
using RALVALOR.Core.AgentBehaviour.Interactions;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents.Equipment;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Pathfinding;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A member of the tribe. The behaviour tree drives it; the world shows what it does through its observables.
    /// </summary>
    public class Agent : ISubject
    {
        private readonly ReactiveProperty<Position> _currentPosition;
        private readonly ReactiveProperty<Position> _closestPosition;
        private readonly ReactiveProperty<BehaviourStep> _currentBehaviourStep = new(BehaviourStep.None);
        private readonly ReactiveProperty<AgentSpriteLibraryChange> _spriteLibrary;
        private readonly Subject<Movement> _moved = new();
        private readonly Subject<AgentAnimation> _animation = new();
        private readonly Subject<BehaviourType> _behaviourTypeChanged = new();
        private readonly Subject<BehaviourType> _behaviourFailed = new();
        private readonly Subject<AgentInteraction> _interactionPerformed = new();
        private readonly Subject<int> _newTarget = new();
        private readonly Subject<Unit> _disappeared = new();
        private readonly Subject<Unit> _beforeSave = new();
        private readonly Subject<Unit> _sentOnJourney = new();
        private readonly Subject<Unit> _returnedFromJourney = new();
        private BehaviourType _behaviourType = BehaviourType.None;

        public Agent(int id, Position position, AgentSpriteLibraryChange spriteLibrary, VisibilityStatus visibility,
            bool isLoadedFromSave = false)
        {
            Id = id;
            _currentPosition = new ReactiveProperty<Position>(position);
            _closestPosition = new ReactiveProperty<Position>(position);
            _spriteLibrary = new ReactiveProperty<AgentSpriteLibraryChange>(spriteLibrary);
            Visibility = new SubjectVisibility(visibility);
            IsLoadedFromSave = isLoadedFromSave;
        }

        public int Id { get; }

        public Tags Tags { get; } = new();

        public SubjectVisibility Visibility { get; }

        public AgentEquipment Equipment { get; } = new();

        public AgentEntityData EntityData { get; } = new();

        /// <summary>
        /// Whether the agent comes from a saved game (its figure then takes its place from <see cref="EntityData"/>).
        /// </summary>
        public bool IsLoadedFromSave { get; }

        /// <summary>
        /// The tile the agent stands on, or walks to while it moves.
        /// </summary>
        public Position CurrentPosition => _currentPosition.Value;

        public Movement? CurrentMovement { get; private set; }

        public AgentAnimation? CurrentAnimation { get; private set; }

        /// <summary>
        /// Starts a step to a neighbouring tile: from now on the agent's position is the step's destination.
        /// </summary>
        public void Move(Movement movement)
        {
            CurrentMovement = movement;
            _currentPosition.Value = movement.To;
            _moved.OnNext(movement);
        }

        /// <summary>
        /// A tick of the current step passes. Once half of it is done the agent is closer to the destination than
        /// to where it came from; when all of it is done the step is over.
        /// </summary>
        public void ContinueMovement()
        {
            if (CurrentMovement is not { } movement)
            {
                return;
            }

            Movement continued = movement.Continued();
            if (continued.DurationLeft * 2 <= continued.Duration)
            {
                _closestPosition.Value = continued.To;
            }

            CurrentMovement = continued.IsDone ? null : continued;
        }

        public void Animate(AgentAnimation animation)
        {
            CurrentAnimation = animation;
            _animation.OnNext(animation);
        }

        public void ChangeBehaviourType(BehaviourType behaviourType)
        {
            if (_behaviourType == behaviourType)
            {
                return;
            }

            _behaviourType = behaviourType;
            _behaviourTypeChanged.OnNext(behaviourType);
        }

        public void FailBehaviour(BehaviourType behaviourType)
        {
            _behaviourFailed.OnNext(behaviourType);
        }

        public void ChangeBehaviourStep(BehaviourStep step)
        {
            _currentBehaviourStep.Value = step;
        }

        public void PerformInteraction(AgentInteraction interaction)
        {
            _interactionPerformed.OnNext(interaction);
        }

        /// <summary>
        /// The agent goes for another agent (to brawl with it).
        /// </summary>
        public void Target(Agent other)
        {
            _newTarget.OnNext(other.Id);
        }

        public void ChangeSpriteLibrary(AgentSpriteLibraryChange change)
        {
            _spriteLibrary.Value = change;
        }

        public void Disappear()
        {
            _disappeared.OnNext(Unit.Default);
        }

        public void SendOnJourney()
        {
            _sentOnJourney.OnNext(Unit.Default);
        }

        public void ReturnFromJourney()
        {
            _returnedFromJourney.OnNext(Unit.Default);
        }

        /// <summary>
        /// The game is about to be saved: whoever keeps data of the agent writes it now.
        /// </summary>
        public void PrepareSave()
        {
            _beforeSave.OnNext(Unit.Default);
        }

        public IObservable<Movement> OnMovedAsObservable() => _moved;

        /// <summary>
        /// The current position, then each new one.
        /// </summary>
        public IObservable<Position> OnCurrentPositionChangedAsObservable() => _currentPosition;

        /// <summary>
        /// The tile the agent is closest to now, then each new one.
        /// </summary>
        public IObservable<Position> OnClosestPositionChangedAsObservable() => _closestPosition;

        public IObservable<AgentAnimation> OnAnimationAsObservable() => _animation;

        public IObservable<BehaviourType> OnBehaviourTypeChangedAsObservable() => _behaviourTypeChanged;

        public IObservable<BehaviourType> OnBehaviourFailedAsObservable() => _behaviourFailed;

        /// <summary>
        /// The current step of the behaviour, then each new one.
        /// </summary>
        public IObservable<BehaviourStep> OnCurrentBehaviourStepChangedAsObservable() => _currentBehaviourStep;

        public IObservable<AgentInteraction> OnInteractionPerformedAsObservable() => _interactionPerformed;

        /// <summary>
        /// The ids of the agents it goes for.
        /// </summary>
        public IObservable<int> OnNewTargetAsObservable() => _newTarget;

        /// <summary>
        /// The agent's looks, then each change of them.
        /// </summary>
        public IObservable<AgentSpriteLibraryChange> OnAgentSpriteLibraryChangedAsObservable() => _spriteLibrary;

        public IObservable<Unit> OnDisappearedAsObservable() => _disappeared;

        public IObservable<Unit> OnSentOnJourneyAsObservable() => _sentOnJourney;

        public IObservable<Unit> OnReturnedFromJourneyAsObservable() => _returnedFromJourney;

        public IObservable<Unit> OnBeforeSaveAsObservable() => _beforeSave;

        public override string ToString()
        {
            return $"Agent {Id}";
        }
    }
}
