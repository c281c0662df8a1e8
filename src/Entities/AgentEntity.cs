/*
 * Drives the Unity view of one Agent model: Start subscribes to the agent's observables (movement,
 * animation, behaviour type and failures, interactions, tags, sprite-library and equipment
 * changes, new targets, journeys, saving) and turns each event into animator parameters,
 * sprite-resolver labels, DOTween sequences or icon visibility. Mode picks between the default
 * world setup (visibility fading, underwater movement, behaviour icons allowed) and the
 * agents-stage setup, and Agent must be assigned before Start because Start reads it at once.
 * Forced walks move the transform directly toward a spot; while one runs, requested animations are
 * held back and replayed when the walk ends. Update polls icon hiding and the failed-icon timer,
 * and save and load round-trip the transform offset, facing and animation progress through
 * Agent.EntityData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using RALVALOR.Core.AgentBehaviour.Interactions;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Equipment;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.ResourceGathering;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Locust;
using RALVALOR.Game.Entities.Locust.Hives;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D.Animation;
using Zenject;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities
{
    /// <summary>
    /// Implements the animation, movement, fade and underwater interfaces by exposing its
    /// serialized transforms and renderers, and implements the pointer handlers so that hovering
    /// and clicking feed the highlight state.
    /// </summary>
    public class AgentEntity : MonoBehaviour, IAnimatable, IMovable, IFadeable, IPointerClickHandler, IPointerEnterHandler,
        IPointerExitHandler, IUnderwaterMover
    {
        /// <summary>
        /// Animator parameter hashes; Start gives each entity its own random value between 0 and 1,
        /// so agents created together do not share one idle or stand phase.
        /// </summary>
        private static readonly int IdleCycleOffset = Animator.StringToHash("IdleCycleOffset");
        private static readonly int StandCycleOffset = Animator.StringToHash("StandCycleOffset");

        /// <summary>
        /// Child object that holds the Animator, the sprite resolvers and every highlighted sprite,
        /// and whose transform is the one flipped to face left or right.
        /// </summary>
        [SerializeField] private GameObject agentVariations;
        [SerializeField] private AgentVariationEntity agentVariationEntity;

        /// <summary>
        /// World-unit horizontal distance that OnNewTarget shifts the agent beside or away from its
        /// brawl target.
        /// </summary>
        [Header("Brawling")]
        [SerializeField] private float brawlingPositionOffset = 0.15f;

        /// <summary>
        /// Exposed through IFadeable so the fade helpers can change these renderers when visibility
        /// changes.
        /// </summary>
        [SerializeField] private SpriteRenderer[] spriteRenderersToFade;
        [SerializeField] private GameObject[] gameObjectsToToggleActiveWhenFade;

        [Header("Behaviour")]
        [SerializeField] private GameObject behaviourParent;

        /// <summary>
        /// Normal behaviour icon; AnimateBehaviourFailedIcon hides it when no failure sprite
        /// exists, and the failed-icon timer shows it again.
        /// </summary>
        [SerializeField] private SpriteRenderer behaviourIcon;
        [SerializeField] private SpriteRenderer behaviourFailedIcon;
        /// <summary>
        /// Shown together with behaviourFailedIcon and hidden again by the same two-second timer.
        /// </summary>
        [SerializeField] private GameObject failedBehaviourObject;

        [Header("Interactions")]
        [SerializeField] private GameObject interactionParent;

        /// <summary>
        /// Its alpha is animated by AnimateInteraction so the emoticon text fades in and out.
        /// </summary>
        [SerializeField] private CanvasGroup interactionCanvasGroup;
        [SerializeField] private TMP_Text interactionText;

        /// <summary>
        /// HDR colours chosen by SetEmissionColor from the AgentEmissionColor value of a
        /// sprite-library change.
        /// </summary>
        [Header("Emission Colors")]
        [SerializeField, ColorUsage(false, true)] public Color whiteEmissionColor = Color.white;

        [SerializeField, ColorUsage(false, true)] public Color yellowEmissionColor = Color.yellow;
        [SerializeField, ColorUsage(false, true)] public Color greenEmissionColor = Color.green;
        [SerializeField, ColorUsage(false, true)] public Color redEmissionColor = Color.red;

        /// <summary>
        /// Exposed as UnderwaterSpriteMask for the underwater movement helpers set up in default
        /// mode.
        /// </summary>
        [Header("Underwater")]
        [SerializeField] private SpriteMask spriteMask;

        /// <summary>
        /// Shifted vertically both by the underwater helpers and by ForceYOffset.
        /// </summary>
        [SerializeField] private Transform[] transformsToMove;
        /// <summary>
        /// Only its local y is overwritten by SetAgentVariationsYOffset when a sprite-library
        /// change brings a new offset.
        /// </summary>
        [SerializeField] private Transform augmentationBodyReplacementTransformToMove;

        /// <summary>
        /// Maps a behaviour type to an optional sprite; an empty result makes the icon methods hide
        /// their icons instead of showing one.
        /// </summary>
        [Inject] private IFactory<BehaviourType, Optional<Sprite>> _agentBehaviourSpriteFactory;
        [Inject] private IUIService _uiService;
        [Inject] private IMapModeService _mapModeService;
        [Inject] private ITileService _tileService;
        [Inject] private LocustHiveEntityFactory _locustHiveEntityFactory;
        
        /// <summary>
        /// Filled on first read of the Animator property.
        /// </summary>
        private Animator _animator;
        /// <summary>
        /// Built in Start with one entry per sprite category found under agentVariations; the two
        /// dictionaries below reuse the same keys, so any category without a resolver makes later
        /// lookups throw KeyNotFoundException.
        /// </summary>
        private IDictionary<AgentSpriteCategory, SpriteResolver> _spriteResolvers;
        private IDictionary<AgentSpriteCategory, SpriteRenderer> _spriteRenderers;
        private IDictionary<AgentSpriteCategory, SpriteSkin> _spriteSkins;
        /// <summary>
        /// Last animation requested while a forced walk was running; it is re-enabled when the walk
        /// completes or is ended, and if nothing arrived meanwhile it keeps its earlier value,
        /// starting from the enum default.
        /// </summary>
        private AgentAnimation _lastBlockedAnimation;
        /// <summary>
        /// True between ForceWalkToDestination and the tween's completion or EndForcedWalk; it
        /// diverts Animate into only recording the requested animation.
        /// </summary>
        private bool _isForcedToWalk;
        /// <summary>
        /// Kept so WriteToAgentEntityData can save it and LoadAgentWorldData can snap straight to
        /// it.
        /// </summary>
        private Vector3 _forceWalkDestination;
        private TweenerCore<Vector3, Vector3, VectorOptions> _forceWalkTween;

        /// <summary>
        /// Must be set before Start, which reads its observables, equipment and saved data.
        /// </summary>
        [ManualInjectIntoPrefab] public Agent Agent { get; set; }
        /// <summary>
        /// Read only by Start; a value other than Default or AgentsStage runs neither mode setup.
        /// </summary>
        [ManualInjectIntoPrefab] public AgentEntityMode Mode { private get; set; }

        /// <summary>
        /// Fetched lazily from agentVariations, so it also works when called before Start.
        /// </summary>
        public Animator Animator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = agentVariations.GetComponent<Animator>();
                }    
                return _animator;
            }
        }

        public SpriteRenderer[] SpriteRenderersToFade => spriteRenderersToFade;
        public GameObject[] GameObjectsToToggleActiveWhenFade => gameObjectsToToggleActiveWhenFade;
        public Transform TransformToMove => transform;
        /// <summary>
        /// Set in Start to the agentVariations transform alone; saving reads the sign of its x
        /// scale as the facing direction.
        /// </summary>
        public IEnumerable<Transform> TransformsToFlip { get; private set; }
        /// <summary>
        /// Animator hash of every AgentAnimation value, computed once when the instance is built.
        /// </summary>
        public IEnumerable<int> AnimationParameters { get; } =
            Enums.GetValues<AgentAnimation>().Select(value => value.ToAnimatorHash()).ToArray();

        public TweenerCore<Vector3, Vector3, VectorOptions> MovementTween { get; set; }

        /// <summary>
        /// Killed and rebuilt on each highlight change so only one brightness tween runs at a time.
        /// </summary>
        private Sequence _highlightSequence;
        /// <summary>
        /// Every SpriteRenderer under agentVariations, including inactive ones, collected on the
        /// first highlight.
        /// </summary>
        private SpriteRenderer[] _sprites;
        private bool _hovered;
        private bool _selected;
        private bool _marked;
        /// <summary>
        /// Used by the disappearance fade; they stay at one second and no delay unless
        /// SetDestructionValues changes them first.
        /// </summary>
        private float _destructionTime = 1f;
        private float _destructionDelay;
        /// <summary>
        /// Time.time deadline at which the failed-behaviour icon is hidden; null when none is
        /// pending.
        /// </summary>
        private float? _behaviourFailedIconHideTime;
        /// <summary>
        /// True while the agent is away on a journey, which makes UpdateBehaviourIconHiding switch
        /// the icons off.
        /// </summary>
        private bool _behaviourIconsHidden;
        private Sequence _interactionSequence;
        /// <summary>
        /// Captured on the first interaction so every later one restarts from the same local
        /// position.
        /// </summary>
        private Vector3? _initialInteractionLocalPosition;
        /// <summary>
        /// Only true in default mode; it stops the agents-stage view from ever showing behaviour
        /// icons.
        /// </summary>
        private bool _canEnableBehaviourIcons;

        /// <summary>
        /// Mode setup runs first; the sprite dictionaries are built before the first
        /// SetCategoryAndLabel calls for equipment, which index them, and saved world data is
        /// applied only after every subscription exists.
        /// </summary>
        protected void Start()
        {
            switch (Mode)
            {
                case AgentEntityMode.Default:
                    InitializeDefaultSpecific();
                    break;
                case AgentEntityMode.AgentsStage:
                    InitializeAgentStageSpecific();
                    break;
            }

            TransformsToFlip = new[] {agentVariations.transform};
            // The GameObject takes the agent's text form as its name.
            name = Agent.ToString();
            Animator.SetFloat(IdleCycleOffset, Random.NonDeterministicRange(0f, 1f));
            Animator.SetFloat(StandCycleOffset, Random.NonDeterministicRange(0f, 1f));
            
            Agent.Tags.OnTagsChangedAObservable().Subscribe(TagsChanged).AddTo(this);
            // A movement from the model cancels any forced walk first, so the tween and the
            // model-driven movement never move the transform at once.
            Agent.OnMovedAsObservable().SynchronizeWithTick().Subscribe(movement =>
            {
                if (_isForcedToWalk)
                {
                    EndForcedWalk();
                }
                this.AnimateMove(movement);
            }).AddTo(this);
            
            // Places the entity at the agent's current movement state before any further move
            // event arrives.
            this.InitializeMove(Agent.CurrentMovement);
            // Applies an animation that was already running when the entity was created, before
            // the animation subscription exists.
            if (Agent.CurrentAnimation != null)
            {
                Animate((AgentAnimation) Agent.CurrentAnimation);
            }

            Agent.OnBehaviourTypeChangedAsObservable().SynchronizeWithTick().Subscribe(AnimateBehaviourIcon).AddTo(this);
            Agent.OnAnimationAsObservable().SynchronizeWithTick().Subscribe(Animate).AddTo(this);
            // in case animation was started by BehaviourNode's Initialize method, not on node enter
            if (Agent.CurrentAnimation != null)
            {
                Animate((AgentAnimation) Agent.CurrentAnimation);
            }

            // Failures show their icon for two seconds, driven by the timer polled in Update.
            Agent.OnBehaviourFailedAsObservable().SynchronizeWithTick().Subscribe(AnimateBehaviourFailedIcon)
                .AddTo(this);
            // The destruction values are read when the event fires, so SetDestructionValues counts
            // as long as it is called before the agent disappears.
            Agent.OnDisappearedAsObservable().SynchronizeWithTick()
                .Subscribe(_ => gameObject.FadeOutSpriteAndDestroy(_destructionTime, _destructionDelay))
                .AddTo(this);

            Agent.OnInteractionPerformedAsObservable().SynchronizeWithTick().Subscribe(AnimateInteraction)
                .AddTo(this);

            // Behaviour icons follow the behaviour map toggle, further gated by
            // _canEnableBehaviourIcons.
            _mapModeService.OnToggledAsObservable(MapMode.BehaviourMap)
                .Subscribe(ToggleBehaviourIcons)
                .AddTo(this);
            
            // The interaction emoticons are shown only while the locust map is toggled on.
            _mapModeService.OnToggledAsObservable(MapMode.LocustMap)
                .Subscribe(ToggleInteractionIcons)
                .AddTo(this);

            // Do not use SchedulerProvider because events need to happen separate from Next Tick to trigger agent animations
            Agent.OnCurrentBehaviourStepChangedAsObservable().DistinctUntilChanged().SynchronizeWithTick().Subscribe(step =>
            {
                // Steps without a Fabric event name play no sound but still reach
                // HandleBehaviourStepChange; DistinctUntilChanged drops a repeat of the same step.
                var fabricEventName = step.ToFabricEventName();
                if (fabricEventName.HasValue)
                {
                    FabricEventManager.PostEvent(fabricEventName.Value, Fabric.EventAction.PlaySound, agentVariations);
                }
                HandleBehaviourStepChange(step);
            }).AddTo(this);

            // cache sprite resolvers
            _spriteResolvers = agentVariations
                .GetComponentsInChildren<SpriteResolver>(true)
                .ToDictionary(
                    spriteResolver =>
                    {
                        // Finds the AgentSpriteCategory whose sprite-library category string
                        // equals the resolver's; no match throws, and two resolvers with the same
                        // category make ToDictionary throw ArgumentException for the duplicate
                        // key.
                        var category = Enums.GetValues<AgentSpriteCategory>()
                            .Where(value => value.ToSpriteLibraryCategory().Equals(spriteResolver.GetCategory()))
                            .Select(value => (AgentSpriteCategory?) value).FirstOrDefault();
                        if (!category.HasValue)
                        {
                            throw new ArgumentException("Could not find AgentSpriteCategory for SpriteResolver category " +
                                                        spriteResolver.GetCategory());
                        }
                        return category.Value;
                    },
                    spriteResolver => spriteResolver);

            // cache sprite renderers
            _spriteRenderers =
                _spriteResolvers.ToDictionary(pair => pair.Key, pair => pair.Value.gameObject.GetComponent<SpriteRenderer>());

            // cache sprite skins
            _spriteSkins =
                _spriteResolvers.ToDictionary(pair => pair.Key, pair => pair.Value.gameObject.GetComponent<SpriteSkin>());
            
            // equipment sprite library changes
            Agent.OnAgentSpriteLibraryChangedAsObservable().SmartObserveOnMainThread().Subscribe(change =>
            {
                // Labels change only for categories the change can handle, but emission colour and
                // poison are set for every category value, so every category needs a resolver
                // under agentVariations.
                foreach (var category in Enums.GetValues<AgentSpriteCategory>())
                {
                    if (change.CanHandle(category))
                    {
                        // if null - use default sprite library label in prefab
                        var label = change.GetLabel(category);
                        SetCategoryAndLabel(category, label);
                    }

                    SetEmissionColor(category, change.GetEmissionColor(category));
                    SetAgentPoison(category, change.IsPoisonEnabled());
                }

                // Applied once per change after all categories, moving the augmentation body
                // transform.
                SetAgentVariationsYOffset(change.GetYOffset());
            }).AddTo(this);

            // fabric gender changes
            Agent.OnAgentSpriteLibraryChangedAsObservable().SmartObserveOnMainThread()
                .Select(change => change.GetGenderSwitchValue()).DistinctUntilChanged().Subscribe(switchValue =>
                    FabricEventManager.SetSwitch(FabricSwitchName.Gender, switchValue.ToString(), agentVariations))
                .AddTo(this);

            // on RightHand changed
            SetCategoryAndLabel(AgentSpriteCategory.RightHand, Agent.Equipment.RightHand.ToString());
            // Each equipment slot is labelled from its current value first and then on each
            // change; an equipment value whose text is "None" hides that slot's renderer.
            Agent.Equipment.OnRightHandEquipmentChangedAsObservable().SynchronizeWithTick().Subscribe(rightHandEquipment =>
            {
                SetCategoryAndLabel(AgentSpriteCategory.RightHand, rightHandEquipment.ToString());
            }).AddTo(this);

            // on Shoulder changed
            SetCategoryAndLabel(AgentSpriteCategory.Shoulder, Agent.Equipment.Shoulder.ToString());
            Agent.Equipment.OnShoulderEquipmentChangedAsObservable().SynchronizeWithTick().Subscribe(shoulderEquipment =>
            {
                SetCategoryAndLabel(AgentSpriteCategory.Shoulder, shoulderEquipment.ToString());
            }).AddTo(this);

            // on Front changed
            SetCategoryAndLabel(AgentSpriteCategory.Front, Agent.Equipment.Front.ToString());
            Agent.Equipment.OnFrontEquipmentChangedAsObservable().SynchronizeWithTick().Subscribe(frontEquipment =>
            {
                SetCategoryAndLabel(AgentSpriteCategory.Front, frontEquipment.ToString());
            }).AddTo(this);

            // Target ids are resolved through FindAgentEntityFunc, which must be assigned before
            // the first target event.
            Agent.OnNewTargetAsObservable()
                .SynchronizeWithTick()
                .Select(agentId => FindAgentEntityFunc(agentId))
                .Subscribe(OnNewTarget)
                .AddTo(this);

            // Saved offset, facing and animation progress are restored only for agents that came
            // from a save.
            if (Agent.IsLoadedFromSave)
            {
                LoadAgentWorldData();
            }

            // Not synchronised with the tick, so the entity state is written at the moment the
            // save event is emitted.
            Agent.OnBeforeSaveAsObservable().Subscribe(_ => WriteToAgentEntityData()).AddTo(this);
            // The flag is only read by UpdateBehaviourIconHiding on the next Update.
            Agent.OnSentOnJourneyAsObservable().SynchronizeWithTick().Subscribe(_ => _behaviourIconsHidden = true)
                .AddTo(this);
            Agent.OnReturnedFromJourneyAsObservable().SynchronizeWithTick().Subscribe(_ => _behaviourIconsHidden = false)
                .AddTo(this);

            // Must run after _spriteSkins is filled, since the delayed task walks its values.
            DisabledSpriteSkinAlwaysUpdate();
        }

        private void DisabledSpriteSkinAlwaysUpdate()
        {
            // Started without awaiting so Start returns at once; the loop runs two frames later.
            async UniTaskVoid Func()
            {
                // Need to wait 2 frames because SpriteSkin BoundsMode position is not applied correctly otherwise
                await UniTask.DelayFrame(2, PlayerLoopTiming.Update);
                
                // Disable alwaysUpdate after the positions are set to save performance since that expensive component is called every frame
                foreach (var spriteSkin in _spriteSkins.Values)
                {
                    spriteSkin.alwaysUpdate = false;
                }
            }
            Func().Forget();
        }
        
        /// <summary>
        /// Visibility starts at the agent's current status and then fades on each change;
        /// underwater movement is only set up in this mode.
        /// </summary>
        private void InitializeDefaultSpecific()
        {
            this.InitializeFade(Agent.Visibility.Status);
            Agent.Visibility.OnStatusChangedAsObservable().SynchronizeWithTick().Subscribe(visibility =>
                this.Fade(visibility)
            ).AddTo(this);
            this.InitializeUnderwaterMovement(Agent, transformsToMove, _tileService);
            _canEnableBehaviourIcons = true;
        }

        /// <summary>
        /// The agents-stage view keeps behaviour icons off whatever the map mode.
        /// </summary>
        private void InitializeAgentStageSpecific()
        {
            _canEnableBehaviourIcons = false;
        }

        /// <summary>
        /// Assigned from outside; OnNewTarget receives whatever entity it returns for the id.
        /// </summary>
        public Func<int, AgentEntity> FindAgentEntityFunc { get; set; }

        /// <summary>
        /// When the grid positions are at least 1 apart the agent steps brawlingPositionOffset
        /// toward the target along x; when closer, such as both on one tile at distance 0, the step
        /// points away from it. The walk always takes 0.25 seconds and ends facing the target.
        /// </summary>
        private void OnNewTarget(AgentEntity target)
        {
            var directionX = transform.position.DirectionTo(target.transform.position).x;
            var otherAgentPosition = target.Agent.CurrentPosition;
            var agentPosition = Agent.CurrentPosition;
            var distance = agentPosition.DistanceTo(otherAgentPosition);
            var position = agentPosition.ToVector3() +
                           new Vector3(distance >= 1 ? directionX : -directionX, 0, 0) *
                           brawlingPositionOffset;
            // Not sure why it doesn't perfectly go to the correct spot, but there's a threshold
            // on the movecritter agent action in reaching the target distance before it completes
            ForceWalkToDestination(position, 0.25f, () => FacePosition(target.transform.position));
        }

        /// <summary>
        /// The spot is on the agent's own side of the resource: with the resource at x 5 and the
        /// agent at x 7 the direction x is negative, so offset is right and the agent stops at 5
        /// plus offsetMultiplier, nudged 0.01 along negative z. The interaction references are
        /// handed to the variation entity before the walk starts.
        /// </summary>
        public void OnResourceHarvestingStarted(Vector3 resourcePosition, IMovementCosts tileMovementCosts,
            float offsetMultiplier, IInteractableEntity interactableEntity, GameObject interactedGameObject)
        {
            var facingEast = transform.position.DirectionTo(resourcePosition).x < 0;
            var offset = facingEast ? Vector3.right : Vector3.left;
            var position = resourcePosition + offset * offsetMultiplier + Vector3.back * 0.01f;
            agentVariationEntity.InteractableEntity = interactableEntity;
            agentVariationEntity.InteractedGameObject = interactedGameObject;
            var movementTime = CalculateMovementTime(position, tileMovementCosts.MoveAwayFromTicks);
            ForceWalkToDestination(position, movementTime, () => FacePosition(resourcePosition));
        }

        /// <summary>
        /// Walks to the ritual spot at the tile's move-away pace and then faces the ritual.
        /// </summary>
        public void OnRitualOngoingAsAttendee(Vector3 targetPosition, Vector3 ritualPosition,
            IMovementCosts movementCosts)
        {
            HandleRitualAction(targetPosition, ritualPosition, movementCosts.MoveAwayFromTicks);
        }

        /// <summary>
        /// Uses 90 percent of the ticks left before the cooldown as the tick count for the walk
        /// timing.
        /// </summary>
        public void OnRitualEndingAsAttendee(int ticksBeforeCooldownStarts, Vector3 endingPosition)
        {
            HandleRitualAction(endingPosition, endingPosition, (float) ticksBeforeCooldownStarts * 0.9f);
        }

        /// <summary>
        /// Walks to the upper corner of the current tile with a fixed five ticks and ends facing
        /// left.
        /// </summary>
        public void OnMovedToMonumentBridgePosition()
        {
            var targetPosition = Agent.CurrentPosition.ToVector3() + PositionConstants.Corners.Up;
            var movementTime = CalculateMovementTime(targetPosition, 5f);
            ForceWalkToDestination(targetPosition, movementTime, () => FacePosition(targetPosition + Vector3.left));
        }

        private void HandleRitualAction(Vector3 targetPosition, Vector3 facePosition, float ticks)
        {
            var movementTime = CalculateMovementTime(targetPosition, ticks);
            ForceWalkToDestination(targetPosition, movementTime, () => FacePosition(facePosition));
        }

        /// <summary>
        /// Time grows with both distance and ticks: distance 2.16 and 4 ticks give 2.16 / 1.08 = 2,
        /// times 4 * 0.5 = 2, so 4 seconds; a zero distance gives zero time.
        /// </summary>
        private float CalculateMovementTime(Vector3 targetPosition, float ticks)
        {
            var movementTime = Vector3.Distance(transform.position, targetPosition) / 1.08f;
            return ticks * 0.5f * movementTime;
        }

        /// <summary>
        /// Turns to the destination before moving; on completion the flag is cleared, the caller's
        /// facing callback runs, and then the animation recorded during the walk is restored.
        /// </summary>
        private void ForceWalkToDestination(Vector3 position, float time, Action onComplete)
        {
            _isForcedToWalk = true;
            this.EnableAnimation(AgentAnimation.Walk.ToAnimatorHash());
            _forceWalkDestination = position;
            FacePosition(position);
            _forceWalkTween = transform.DOMove(position, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                _isForcedToWalk = false;
                onComplete();
                this.EnableAnimation(_lastBlockedAnimation.ToAnimatorHash());
            });
            _forceWalkTween.Play();
        }

        /// <summary>
        /// Killing the tween does not run its OnComplete, so the final facing callback is skipped
        /// while the held animation is still restored.
        /// </summary>
        private void EndForcedWalk()
        {
            if (!_isForcedToWalk)
            {
                return;
            }

            _forceWalkTween.Kill();
            _isForcedToWalk = false;
            this.EnableAnimation(_lastBlockedAnimation.ToAnimatorHash());
        }

        /// <summary>
        /// Only the sign of the horizontal direction matters; it is turned into a facing direction
        /// and applied through Flip.
        /// </summary>
        private void FacePosition(Vector3 position)
        {
            var direction = transform.position.DirectionTo(position).x.FromNumber();
            this.Flip(direction);
        }

        /// <summary>
        /// Only the locust hive attack step moves the entity; every other step is ignored here.
        /// </summary>
        private void HandleBehaviourStepChange(BehaviourStep behaviourStep)
        {
            if (behaviourStep == BehaviourStep.OnLocustHiveAttack)
            {
                OnLocustHiveAttack();
            }
        }

        /// <summary>
        /// Nothing happens unless a hive entity sits at the agent's tile. The candidate positions
        /// are ordered farthest first and the first one is taken, so the hive must return at least
        /// one position or First throws.
        /// </summary>
        private void OnLocustHiveAttack()
        {
            var agentPosition = Agent.CurrentPosition;
            if (!_locustHiveEntityFactory.TryFindByPosition(agentPosition, out LocustHiveEntity hiveEntity))
            {
                return;
            }

            var positions = hiveEntity.Hive
                .GetNearbyPositionsForAttacking(agentPosition)
                .OrderByDescending(position => Vector3.Distance(agentPosition.ToVector3(), position.ToVector3()));

            var targetPosition = positions.First();
            var tileMovementCosts = _tileService.Get(targetPosition).MovementCosts;
            var movementTime = CalculateMovementTime(targetPosition.ToVector3(), tileMovementCosts.MoveAwayFromTicks);

            // Skips the walk when the transform is already within 0.1 units of the chosen spot.
            if (Vector3.Distance(targetPosition.ToVector3(), transform.position) <= 0.1f)
            {
                // Position has not changed, move is not needed
                return;
            }
            ForceWalkToDestination(targetPosition.ToVector3(), movementTime, () => FacePosition(hiveEntity.transform.position));
        }

        /// <summary>
        /// Polled every frame because the icon hiding and the failed-icon deadline have no events
        /// of their own.
        /// </summary>
        private void Update()
        {
            SetAgentActivityActiveState();
        }

        /// <summary>
        /// Only the left button selects, and selection is expressed only by adding the Selected
        /// tag.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Agent.Tags.Add(Tag.Selected);
            }
        }

        /// <summary>
        /// Tells the UI service the pointer is over an agent, then brightens the highlight.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            _uiService.MouseOverAgent(true);
            Hover(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _uiService.MouseOverAgent(false);
            Hover(false);
        }

        private void Hover(bool hovered)
        {
            _hovered = hovered;
            Animate();
        }

        /// <summary>
        /// Rebuilds the highlight from the marked and selected tags on every tag change.
        /// </summary>
        private void TagsChanged(ISet<Tag> tags)
        {
            _marked = tags.Contains(Tag.Marked);
            _selected = tags.Contains(Tag.Selected);
            Animate();
        }
        
        /// <summary>
        /// Stores the transform offset relative to the grid tile; facing is 1 for a positive x
        /// scale and -1 otherwise.
        /// </summary>
        public void WriteToAgentEntityData()
        {
            var worldPosition = transform;

            Agent.EntityData.GridPositionOffset = worldPosition.position - Agent.CurrentPosition.ToVector3();
            Agent.EntityData.IsForcedToWalk = _isForcedToWalk;
            Agent.EntityData.FacingDirection = TransformsToFlip.First().localScale.x > 0 ? 1 : -1;
            Agent.EntityData.AnimationProgress = this.GetCurrentAnimationProgress();
            Agent.EntityData.ForceWalkDestination = _forceWalkDestination;
        }

        /// <summary>
        /// Rebuilds position from tile plus saved offset, then restores facing and animation
        /// progress.
        /// </summary>
        private void LoadAgentWorldData()
        {
            transform.position = Agent.CurrentPosition.ToVector3() + Agent.EntityData.GridPositionOffset;

            _isForcedToWalk = Agent.EntityData.IsForcedToWalk;
            
            this.Flip(Agent.EntityData.FacingDirection.FromNumber());
            this.SetAnimationProgress(Agent.EntityData.AnimationProgress);
            // A saved forced walk is not resumed: the entity snaps to its destination with y set
            // to 0 and the flag is cleared, so the walk's facing callback never runs.
            if (_isForcedToWalk)
            {
                transform.position = Agent.EntityData.ForceWalkDestination.WithY(0f);
                // When forced to walk it auto disables walk if loaded from save
                _isForcedToWalk = false;
            }
        }

        /// <summary>
        /// Brightness is 2 when selected or marked, 1.5 when only hovered, else 1; the white fade
        /// is 1.5 when marked, 1 when selected, else 0, so marked and hovered gives 2 and 1.5.
        /// SetUpdate(true) makes the tweens ignore Time.timeScale.
        /// </summary>
        private void Animate()
        {
            _highlightSequence?.Kill();
            if (_sprites == null)
            {
                _sprites = agentVariations.GetComponentsInChildren<SpriteRenderer>(true);
            }

            _highlightSequence = DOTween.Sequence().SetUpdate(true);

            var opacity = _selected || _marked ? 2f : _hovered ? 1.5f : 1f;
            var whitefade = _marked ? 1.5f : _selected ? 1f : 0f;

            _highlightSequence.Append(_sprites.AnimateBrightness(opacity).SetUpdate(true));
            _highlightSequence.Insert(0f, _sprites.AnimateAddColorFade(whitefade).SetUpdate(true));
            _highlightSequence.Play();
        }

        /// <summary>
        /// During a forced walk the request is only recorded for replay; otherwise any non-walk
        /// animation stops the current movement before the animator switches.
        /// </summary>
        public void Animate(AgentAnimation agentAnimation)
        {
            if (_isForcedToWalk)
            {
                this.StopMovement();
                _lastBlockedAnimation = agentAnimation;
                return;
            }

            if (!agentAnimation.IsWalkAnimation())
            {
                this.StopMovement();
            }
            this.EnableAnimation(agentAnimation.ToAnimatorHash());
        }

        /// <summary>
        /// Only affects a disappearance that fires after this call.
        /// </summary>
        public void SetDestructionValues(float delay, float duration)
        {
            _destructionDelay = delay;
            _destructionTime = duration;
        }

        /// <summary>
        /// Smoothly moves every transform in transformsToMove to the given vertical offset at the
        /// given speed.
        /// </summary>
        public void ForceYOffset(float offset, float speed)
        {
            transformsToMove.SmoothAdjustYOffsets(offset, speed);
        }

        /// <summary>
        /// BehaviourType.None leaves the icon as it was; a type without a sprite hides it and
        /// clears its sprite.
        /// </summary>
        private void AnimateBehaviourIcon(BehaviourType behaviourType)
        {
            if (behaviourType == BehaviourType.None)
            {
                return;
            }

            _agentBehaviourSpriteFactory
                .Create(behaviourType).IfPresentOrElse(sprite =>
                {
                    behaviourIcon.gameObject.SetActive(true);
                    behaviourIcon.sprite = sprite;
                }, () =>
                {
                    behaviourIcon.gameObject.SetActive(false);
                    behaviourIcon.sprite = null;
                });
        }

        private void SetAgentActivityActiveState()
        {
            UpdateBehaviourIconHiding();
            
            // Once the two-second deadline passes, the failure visuals are hidden, the normal icon
            // returns and the deadline is cleared.
            if (_behaviourFailedIconHideTime.HasValue && Time.time >= _behaviourFailedIconHideTime)
            {
                behaviourFailedIcon.gameObject.SetActive(false);
                failedBehaviourObject.SetActive(false);
                behaviourIcon.gameObject.SetActive(true);
                _behaviourFailedIconHideTime = null;
            }
        }

        /// <summary>
        /// Does nothing while the behaviour map is off or icons are not allowed; otherwise the
        /// parent's active state is brought in line with the journey flag only when they differ.
        /// </summary>
        private void UpdateBehaviourIconHiding()
        {
            if (!_mapModeService.IsEnabled(MapMode.BehaviourMap) || !_canEnableBehaviourIcons)
                return;
            
            if (_behaviourIconsHidden && behaviourParent.activeInHierarchy)
            {
                behaviourParent.SetActive(false);
            }
            else if (!_behaviourIconsHidden && !behaviourParent.activeInHierarchy)
            {
                behaviourParent.SetActive(true);
            }
        }

        /// <summary>
        /// A failure with a sprite shows it for two seconds without hiding the normal icon; a
        /// failure without one hides the normal icon and all failure visuals at once.
        /// </summary>
        private void AnimateBehaviourFailedIcon(BehaviourType failedBehaviour)
        {
            _agentBehaviourSpriteFactory.Create(failedBehaviour).IfPresentOrElse(sprite =>
            {
                failedBehaviourObject.SetActive(true);
                behaviourFailedIcon.gameObject.SetActive(true);
                behaviourFailedIcon.sprite = sprite;
                _behaviourFailedIconHideTime = Time.time + 2f;
            }, () =>
            {
                behaviourIcon.gameObject.SetActive(false);
                behaviourFailedIcon.gameObject.SetActive(false);
                failedBehaviourObject.SetActive(false);
            });
        }

        /// <summary>
        /// Alpha and position are reset before the old sequence is killed, so a new interaction
        /// restarts cleanly: fade in over 0.25 s, rise 0.15 units over 2.5 s, and fade out from 2 s
        /// to 2.5 s.
        /// </summary>
        private void AnimateInteraction(AgentInteraction interaction)
        {
            interactionCanvasGroup.alpha = 0f;
            interactionText.text = interaction.Result.ToEmoticon();
            
            _initialInteractionLocalPosition ??= interactionParent.transform.localPosition;
            interactionParent.transform.localPosition = _initialInteractionLocalPosition.Value;

            _interactionSequence?.Kill();
            _interactionSequence = DOTween.Sequence();
            _interactionSequence.Append(interactionCanvasGroup.DOFadeAlpha(1f, 0.25f));
            _interactionSequence.Insert(0f,interactionParent.transform.DOLocalMoveY(_initialInteractionLocalPosition.Value.y + 0.15f, 2.5f));
            _interactionSequence.Insert(2f, interactionCanvasGroup.DOFadeAlpha(0f, 0.5f));
            _interactionSequence.OnComplete(() => _interactionSequence = null);
            _interactionSequence.Play();
        }

        /// <summary>
        /// The behaviour map can turn the icons on only where _canEnableBehaviourIcons allows it.
        /// </summary>
        private void ToggleBehaviourIcons(bool active)
        {
            var enableParent = active && _canEnableBehaviourIcons;
            behaviourParent.SetActive(enableParent);
        }
        
        private void ToggleInteractionIcons(bool active)
        {
            interactionParent.SetActive(active);
        }

        /// <summary>
        /// The whole GameObject and the mask are handed to the underwater movement helpers.
        /// </summary>
        public GameObject GameObjectForUnderwaterMovement => gameObject;
        public SpriteMask UnderwaterSpriteMask => spriteMask;

        /// <summary>
        /// The label "None" disables the renderer and its GameObject; the resolver still receives
        /// the label, and the skin is set to rebind to the new sprite's bones.
        /// </summary>
        private void SetCategoryAndLabel(AgentSpriteCategory category, string label)
        {
            var spriteRenderer = _spriteRenderers[category];
            var labelPresent = !label.Equals("None");
            spriteRenderer.enabled = labelPresent;
            spriteRenderer.gameObject.SetActive(labelPresent);
            _spriteResolvers[category].SetCategoryAndLabel(category.ToSpriteLibraryCategory(), label);
            _spriteSkins[category].autoRebind = true;
        }

        /// <summary>
        /// None maps to a clear colour; any value outside the listed ones throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void SetEmissionColor(AgentSpriteCategory category, AgentEmissionColor emissionColor)
        {
            var spriteRenderer = _spriteRenderers[category];
            var color = emissionColor switch
            {
                AgentEmissionColor.None => Color.clear,
                AgentEmissionColor.White => whiteEmissionColor,
                AgentEmissionColor.Yellow => yellowEmissionColor,
                AgentEmissionColor.Green => greenEmissionColor,
                AgentEmissionColor.Red => redEmissionColor,
                _ => throw new ArgumentOutOfRangeException(nameof(emissionColor), emissionColor, null)
            };
            spriteRenderer.SetEmissionColor(color);
        }

        /// <summary>
        /// Only the local y is replaced; x and z keep their current values.
        /// </summary>
        private void SetAgentVariationsYOffset(float yOffset)
        {
            var localPosition = augmentationBodyReplacementTransformToMove.transform.localPosition;
            augmentationBodyReplacementTransformToMove.localPosition = localPosition.WithY(yOffset);
        }

        /// <summary>
        /// Poison is all or nothing, a fade of 1 when enabled and 0 otherwise, for that category's
        /// renderer.
        /// </summary>
        private void SetAgentPoison(AgentSpriteCategory category, bool poisonEnabled)
        {
            var spriteRenderer = _spriteRenderers[category];
            var toFade = poisonEnabled ? 1 : 0;

            spriteRenderer.SetPoisonFade(toFade);
        }
    }
}
