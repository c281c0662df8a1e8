/*
 * Drives the on-screen caravan for an ICaravan model. Start reads the model's current movement and
 * ox animation, then subscribes to its move, destroy, status and ox-animation streams, and AddTo
 * ties each subscription to this object's lifetime. Move events feed two per-frame effects that
 * Update runs: wheel spinning, fed by a countdown of half of each move's remaining duration, and a
 * small body tilt whose target comes from the move direction. Ox animation changes also set audio
 * switches, and pointer events select the caravan or report hover to the UI. Caravan must be
 * assigned before Start runs, since Start dereferences it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Fabric;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace RALVALOR.Game.Entities
{
	public class CaravanEntity : MonoBehaviour, IMovable, IPointerDownHandler, IPointerEnterHandler,
		IPointerExitHandler, IUnderwaterMover
	{
		/// <summary>
		/// Degrees per second of wheel spin, before TurnWheels divides it by each wheel's scale
		/// magnitude.
		/// </summary>
		[SerializeField] private float wheelTurningSpeed = 20f;
		/// <summary>
		/// Tilt in degrees for north, south, west and east moves, with the sign chosen per
		/// direction in AdjustAngle.
		/// </summary>
		[SerializeField] private int movementAngle = 5;
		/// <summary>
		/// Degrees per second at which UpdateAngle moves the body toward the target tilt; at 2, a
		/// tilt from 0 to 5 takes 2.5 seconds.
		/// </summary>
		[SerializeField] private float movementAngleTurningSpeed = 2f;

		[Inject] private ISelectedCaravanService _selectedCaravanService;
		[Inject] private IUIService _uiService;
		[Inject] private ITileService _tileService;
		[SerializeField] private Transform cartTransform;
		[SerializeField] private Transform fireTransform;
		[SerializeField] private Transform[] wheelTransforms;
		[SerializeField] private OxEntity[] oxEntities;

		[Header("Underwater")] [SerializeField]
		private SpriteMask spriteMask;
		[SerializeField] private Transform[] transformsToMove;
		public ICaravan Caravan { private get; set; }

		public Transform TransformToMove => transform;
		public IEnumerable<Transform> TransformsToFlip { get; private set; }
		public TweenerCore<Vector3, Vector3, VectorOptions> MovementTween { get; set; }

		/// <summary>
		/// Seconds of wheel spin still owed. Each move adds half its remaining duration, so
		/// overlapping moves add up, and zero stops the wheels.
		/// </summary>
		private float _timeLeftToTurnWheels;
		/// <summary>
		/// Tilt target in degrees from the last move, kept so AdjustAngle can detect a flip to the
		/// opposite sign.
		/// </summary>
		private int _targetAngle;

		private void Awake()
		{
			this.PausedSelectionFix();
		}

		private void Update()
		{
			TurnWheels();
			UpdateAngle();
		}

		private void Start()
		{
			SetFabricTypeSwitch();
			TransformsToFlip = new[] {transform, fireTransform};

			this.InitializeMove(Caravan.CurrentMovement);

			if (Caravan.CurrentMovement.HasValue)
			{
				// For a move already in progress when the entity starts, the wheels spin for half
				// of what is left of it, the same as for later moves.
				_timeLeftToTurnWheels += Caravan.CurrentMovement.Value.DurationLeft * 0.5F;
				AdjustAngle(Caravan.CurrentMovement.Value);
			}

			// DistinctUntilChanged keeps the moving/stopped audio switches from being set again
			// when the same animation repeats.
			Caravan.Ox
				.OnAnimationAsObservable()
				.DistinctUntilChanged()
				.SmartObserveOnMainThread()
				.Subscribe(SetFabricMovingAndStoppedSwitches)
				.AddTo(this);

			Caravan.OnMovedAsObservable().SynchronizeWithTick()
				.Subscribe(m =>
				{
					this.AnimateMove(m);
					AdjustAngle(m);
					_timeLeftToTurnWheels += m.DurationLeft * 0.5F;
				})
				.AddTo(this);

			Caravan.OnDestroyedAsObservable().SynchronizeWithTick()
				.Subscribe(_ => { gameObject.FadeOutSpriteAndDestroy(); })
				.AddTo(this);

			Caravan.OnStatusChangedAsObservable()
				.SmartObserveOnMainThread()
				.Subscribe(tuple =>
				{
					var (caravan, status) = tuple;
					var fabricEventName = status.ToFabricEventName(caravan.Type);
					// Not every status maps to an audio event; a status with no event name posts
					// nothing.
					if (fabricEventName.HasValue)
					{
						FabricEventManager.PostEvent(fabricEventName.Value);
					}
				})
				.AddTo(this);

			// Applies the animation already in effect before subscribing, so the oxen are not left
			// unanimated until the next change.
			if (Caravan.Ox.CurrentAnimation.HasValue)
			{
				AnimateOxes(Caravan.Ox.CurrentAnimation.Value);
			}

			Caravan.Ox.OnAnimationAsObservable()
				.SynchronizeWithTick()
				.Subscribe(AnimateOxes)
				.AddTo(this);

			cartTransform.localScale = PositionConstants.PerspectiveEnlargement;

			this.InitializeUnderwaterMovement(Caravan, transformsToMove, _tileService);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// Only the left button selects the caravan; other buttons are ignored.
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				_selectedCaravanService.Select(Caravan);
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			_uiService.MouseOverCaravan(true);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_uiService.MouseOverCaravan(false);
		}

		private void AnimateOxes(OxAnimation oxAnimation)
		{
			foreach (var oxEntity in oxEntities)
			{
				oxEntity.Animate(oxAnimation);
			}
		}

		private void SetFabricTypeSwitch()
		{
			FabricEventManager.SetSwitch(
				switchName: FabricSwitchName.VISITED,
				value: Caravan.Type.ToString(),
				self: gameObject
			);
		}

		private void SetFabricMovingAndStoppedSwitches(OxAnimation oxAnimation)
		{
			FabricEventManager.SetSwitch(
				switchName: FabricSwitchName.MOVING_STOPPED,
				value: oxAnimation.GetFabricSwitchValue(FabricSwitchName.MOVING_STOPPED),
				self: gameObject
			);
			FabricEventManager.SetSwitch(
				switchName: FabricSwitchName.MOVING_STOPPED_ID,
				value: oxAnimation.GetFabricSwitchValue(FabricSwitchName.MOVING_STOPPED_ID),
				self: gameObject
			);
		}

		private void TurnWheels()
		{
			// The exact zero check works because the timer is clamped to 0 below rather than left
			// negative.
			if (_timeLeftToTurnWheels == 0F)
			{
				return;
			}

			foreach (var wheelTransform in wheelTransforms)
			{
				// Dividing by the scale magnitude makes bigger wheels spin slower. With speed 20,
				// a 0.02 s frame and unit scale (magnitude about 1.73), a wheel turns about 0.23
				// degrees.
				var toolTagScale = wheelTransform.localScale.magnitude;
				var angle = wheelTransform.localRotation.eulerAngles.z - Time.deltaTime * wheelTurningSpeed / toolTagScale;

				wheelTransform.localRotation = Quaternion.Euler(0F, 0F, angle);
			}

			_timeLeftToTurnWheels -= Time.deltaTime;

			if (_timeLeftToTurnWheels < 0F)
			{
				_timeLeftToTurnWheels = 0F;
			}
		}
		private void AdjustAngle(Movement movement)
		{
			// North and South tilt by +movementAngle, West and East by -movementAngle, and
			// NorthWest and SouthEast stay level; any other direction throws.
			var targetAngle = movement.Direction switch
			{
				Direction.North => movementAngle,
				Direction.NorthWest => 0,
				Direction.West => -movementAngle,
				Direction.South => movementAngle,
				Direction.SouthEast => 0,
				Direction.East => -movementAngle,
				_ => throw new ArgumentOutOfRangeException()
			};

			// Snap back to 0 to prevent tipping over
			if (_targetAngle != 0 && targetAngle != 0 && targetAngle + _targetAngle == 0)
			{
				// Runs only when the target flips sign, for example from 5 to -5. The current z
				// angle is mirrored at once instead of swinging through the whole arc.
				transform.eulerAngles = new Vector3(0F, 0F, -transform.eulerAngles.z);
			}

			_targetAngle = targetAngle;
		}

		private void UpdateAngle()
		{
			// MoveTowardsAngle handles the 0/360 wrap of eulerAngles.z, so a target of -5 is
			// reached from 355 without a full turn.
			var newAngle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, _targetAngle,
				movementAngleTurningSpeed * Time.deltaTime);

			transform.eulerAngles = new Vector3(0F, 0F, newAngle);
		}

		public GameObject GameObjectForUnderwaterMovement => gameObject;
		public SpriteMask UnderwaterSpriteMask => spriteMask;
	}
}
