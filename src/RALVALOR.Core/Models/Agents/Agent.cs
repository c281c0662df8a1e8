using System;
using System.Collections.Generic;
using RALVALOR.Core.AgentBehaviour.Interactions;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents.Equipment;
using RALVALOR.Core.Models.Agents.Opinions;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// A member of the tribe. The behaviour tree drives it; the world shows what it does through its observables.
    /// </summary>
    public class Agent : ISubject
    {
        private readonly ReactiveProperty<string> _name;
        private readonly ReactiveProperty<Position> _currentPosition;
        private readonly ReactiveProperty<Position> _closestPosition;
        private readonly ReactiveProperty<BehaviourStep> _currentBehaviourStep = new(BehaviourStep.None);
        private readonly ReactiveProperty<AgentSpriteLibraryChange> _spriteLibrary;
        private readonly ReactiveProperty<Optional<IBuilding>> _assignedBuilding = new(Optional<IBuilding>.Empty);
        private readonly HashSet<AgentCondition> _conditions = new();
        private readonly Subject<Movement> _moved = new();
        private readonly Subject<AgentAnimation> _animation = new();
        private readonly Subject<BehaviourType> _behaviourTypeChanged = new();
        private readonly Subject<BehaviourType> _behaviourFailed = new();
        private readonly Subject<AgentInteraction> _interactionPerformed = new();
        private readonly Subject<Unit> _interactionStatsChanged = new();
        private readonly Subject<int> _newTarget = new();
        private readonly Subject<Agent> _focused = new();
        private readonly Subject<Unit> _disappeared = new();
        private readonly Subject<Unit> _beforeSave = new();
        private readonly Subject<Unit> _sentOnJourney = new();
        private readonly Subject<Unit> _returnedFromJourney = new();

        public Agent(int id, string name, AgentVariation variation, Position position, QuadrantId quadrantId,
            VisibilityStatus visibility, bool isLoadedFromSave = false)
        {
            Id = id;
            _name = new ReactiveProperty<string>(name);
            Variation = variation;
            QuadrantId = quadrantId;
            _currentPosition = new ReactiveProperty<Position>(position);
            _closestPosition = new ReactiveProperty<Position>(position);
            _spriteLibrary = new ReactiveProperty<AgentSpriteLibraryChange>(variation.ToSpriteLibraryChange());
            Visibility = new SubjectVisibility(visibility);
            IsLoadedFromSave = isLoadedFromSave;
            Needs.OnAnyChangedAsObservable().Merge(Discontent.Modifications.OnChangedAsObservable().AsUnitObservable())
                .Subscribe(_ => Discontent.Update(Needs));
        }

        public int Id { get; }

        /// <summary>
        /// The member's name; the player can rename it.
        /// </summary>
        public string Name
        {
            get => _name.Value;
            set => _name.Value = value;
        }

        public AgentVariation Variation { get; }

        public QuadrantId QuadrantId { get; set; }

        /// <summary>
        /// What conditional modifications of the member are matched against: its quadrant.
        /// </summary>
        public ModificationsContext ModificationsContext => new(QuadrantId);

        public Tags Tags { get; } = new();

        public SubjectVisibility Visibility { get; }

        public AgentEquipment Equipment { get; } = new();

        public AgentEntityData EntityData { get; } = new();

        public AgentNeeds Needs { get; } = new();

        public AgentFear Fear { get; } = new();

        public AgentDiscontent Discontent { get; } = new();

        public AgentBasicTraits BasicTraits { get; } = new();

        public AgentOpinions Opinions { get; } = new();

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

        public BehaviourType CurrentBehaviourType { get; private set; } = BehaviourType.None;

        public bool CurrentBehaviourCannotBeInterrupted => !CurrentBehaviourType.CanBeInterrupted();

        public bool IsOnJourney { get; private set; }

        public bool IsDead { get; private set; }

        /// <summary>
        /// Why the agent left the tribe; null while it is part of it.
        /// </summary>
        public DisappearingReason? DisappearingReason { get; private set; }

        public Optional<IBuilding> AssignedBuilding => _assignedBuilding.Value;

        public AgentBuildingAssignmentType AssignmentType { get; private set; }

        public bool IsAssignedToABuilding => AssignedBuilding.IsPresent;

        public AgentEmploymentType EmploymentType => !IsAssignedToABuilding ? AgentEmploymentType.Unemployed
            : AssignmentType == AgentBuildingAssignmentType.Explorer ? AgentEmploymentType.Explorer
            : AgentEmploymentType.Worker;

        public bool CanBecomeTradePassenger => !IsOnJourney && !CurrentBehaviourCannotBeInterrupted;

        public bool CanBeSentOnOutpostCaravan => !IsOnJourney && !CurrentBehaviourCannotBeInterrupted;

        public int NumberOfInteractionAttempts { get; private set; }

        public int NumberOfInteractions => NumberOfPositiveInteractions + NumberOfNeutralInteractions +
                                           NumberOfNegativeInteractions;

        public int NumberOfPositiveInteractions { get; private set; }

        public int NumberOfNeutralInteractions { get; private set; }

        public int NumberOfNegativeInteractions { get; private set; }

        public bool HasCondition(AgentCondition condition)
        {
            return _conditions.Contains(condition);
        }

        public void SetCondition(AgentCondition condition, bool present)
        {
            if (present)
            {
                _conditions.Add(condition);
            }
            else
            {
                _conditions.Remove(condition);
            }
        }

        public bool IsAssignedTo(IBuilding building)
        {
            return AssignedBuilding.IsPresent && AssignedBuilding.Value == building;
        }

        public bool CanBeAssignedToBuilding(IBuilding building,
            AgentBuildingAssignmentType assignmentType = AgentBuildingAssignmentType.Work)
        {
            return !(IsAssignedTo(building) && AssignmentType == assignmentType) && !IsOnJourney &&
                   !CurrentBehaviourCannotBeInterrupted;
        }

        public void AssignToBuilding(IWorkersBuilding building)
        {
            Assign((IBuilding)building, AgentBuildingAssignmentType.Work);
        }

        /// <summary>
        /// Takes the place of another agent at the building, which loses its assignment.
        /// </summary>
        public void AssignAndReplaceBuilding(IWorkersBuilding building, Agent agentToReplace,
            AgentBuildingAssignmentType assignmentType)
        {
            agentToReplace.UnassignFromBuilding();
            Assign((IBuilding)building, assignmentType);
        }

        /// <summary>
        /// Registers the agent at the building (as worker, or as explorer of its journey) in place of its former
        /// assignment; a building without room keeps it out. It is registered once assigned, so that what follows the
        /// registration sees it assigned.
        /// </summary>
        public void Assign(IBuilding building, AgentBuildingAssignmentType assignmentType)
        {
            UnassignFromBuilding();
            IRegistration<Agent> registration = RegistrationAt(building, assignmentType);
            if (registration is { CapacityLeft: <= 0 } && !registration.IsRegistered(this))
            {
                return;
            }

            AssignmentType = assignmentType;
            _assignedBuilding.Value = Optional.Of(building);
            registration?.Register(this);
        }

        public void UnassignFromBuilding()
        {
            if (AssignedBuilding.IsPresent)
            {
                RegistrationAt(AssignedBuilding.Value, AssignmentType)?.Unregister(this);
                _assignedBuilding.Value = Optional<IBuilding>.Empty;
            }
        }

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
        /// Puts the agent on a tile without walking there.
        /// </summary>
        public void PlaceAt(Position position)
        {
            CurrentMovement = null;
            _currentPosition.Value = position;
            _closestPosition.Value = position;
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
            if (CurrentBehaviourType == behaviourType)
            {
                return;
            }

            CurrentBehaviourType = behaviourType;
            _behaviourTypeChanged.OnNext(behaviourType);
        }

        /// <summary>
        /// Enters a step of the current behaviour that the world shows (None once it is in no such step).
        /// </summary>
        public void ChangeBehaviourStep(BehaviourStep behaviourStep)
        {
            _currentBehaviourStep.Value = behaviourStep;
        }

        public void FailBehaviour(BehaviourType behaviourType)
        {
            _behaviourFailed.OnNext(behaviourType);
        }

        /// <summary>
        /// The agent met another one and may interact with it.
        /// </summary>
        public void AttemptInteraction()
        {
            NumberOfInteractionAttempts++;
            _interactionStatsChanged.OnNext(Unit.Default);
        }

        public void PerformInteraction(AgentInteraction interaction)
        {
            switch (interaction.Result)
            {
                case AgentInteractionResult.Positive:
                    NumberOfPositiveInteractions++;
                    break;
                case AgentInteractionResult.Neutral:
                    NumberOfNeutralInteractions++;
                    break;
                default:
                    NumberOfNegativeInteractions++;
                    break;
            }

            _interactionPerformed.OnNext(interaction);
            _interactionStatsChanged.OnNext(Unit.Default);
        }

        public void ChangeSpriteLibrary(AgentSpriteLibraryChange change)
        {
            _spriteLibrary.Value = change;
        }

        /// <summary>
        /// Asks for the camera to show the agent.
        /// </summary>
        public void Focus()
        {
            _focused.OnNext(this);
        }

        /// <summary>
        /// The agent leaves the tribe.
        /// </summary>
        public void Disappear(DisappearingReason reason)
        {
            DisappearingReason = reason;
            UnassignFromBuilding();
            _disappeared.OnNext(Unit.Default);
        }

        public void Die()
        {
            IsDead = true;
            UnassignFromBuilding();
            _disappeared.OnNext(Unit.Default);
        }

        /// <summary>
        /// The agent comes back into the world at the position.
        /// </summary>
        public void Reappear(Position position)
        {
            DisappearingReason = null;
            PlaceAt(position);
        }

        public void SendOnJourney()
        {
            IsOnJourney = true;
            _sentOnJourney.OnNext(Unit.Default);
        }

        public void ReturnFromJourney()
        {
            IsOnJourney = false;
            _returnedFromJourney.OnNext(Unit.Default);
        }

        /// <summary>
        /// The game is about to be saved: whoever keeps data of the agent writes it now.
        /// </summary>
        public void PrepareSave()
        {
            _beforeSave.OnNext(Unit.Default);
        }

        /// <summary>
        /// A figure of the agent for the agents stage: its looks and equipment, but none of its life in the world.
        /// </summary>
        public Agent CopyForAgentStage()
        {
            var copy = new Agent(Id, Name, Variation, CurrentPosition, QuadrantId, VisibilityStatus.Visible);
            copy.ChangeSpriteLibrary(_spriteLibrary.Value);
            copy.Equipment.RightHand = Equipment.RightHand;
            copy.Equipment.Shoulder = Equipment.Shoulder;
            copy.Equipment.Front = Equipment.Front;
            return copy;
        }

        /// <summary>
        /// The current name, then each new one.
        /// </summary>
        public IObservable<string> OnNameChangedAsObservable() => _name;

        /// <summary>
        /// The current assignment, then each change of it.
        /// </summary>
        public IObservable<Optional<IBuilding>> OnAssignedBuildingChangedAsObservable() => _assignedBuilding;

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
        /// Now, then after each interaction or attempt.
        /// </summary>
        public IObservable<Unit> OnInteractionStatsChangedAsObservable() =>
            _interactionStatsChanged.StartWith(Unit.Default);

        /// <summary>
        /// The ids of the agents it goes for.
        /// </summary>
        public IObservable<int> OnNewTargetAsObservable() => _newTarget;

        /// <summary>
        /// The agent's looks, then each change of them.
        /// </summary>
        public IObservable<AgentSpriteLibraryChange> OnAgentSpriteLibraryChangedAsObservable() => _spriteLibrary;

        public IObservable<Agent> OnFocusedAsObservable() => _focused;

        /// <summary>
        /// When the agent dies or leaves the tribe.
        /// </summary>
        public IObservable<Unit> OnDisappearedAsObservable() => _disappeared;

        public IObservable<Unit> OnSentOnJourneyAsObservable() => _sentOnJourney;

        public IObservable<Unit> OnReturnedFromJourneyAsObservable() => _returnedFromJourney;

        public IObservable<Unit> OnBeforeSaveAsObservable() => _beforeSave;

        private static IRegistration<Agent> RegistrationAt(IBuilding building, AgentBuildingAssignmentType assignmentType)
        {
            return assignmentType == AgentBuildingAssignmentType.Explorer
                ? (building as IJourneyBuilding)?.Journey.Explorers.Registration
                : (building as IWorkersBuilding)?.Workers;
        }

        public override string ToString()
        {
            return $"Agent {Id}";
        }
    }
}
