/*
 * Shows a spirit lodge's ritual. Start subscribes to the model and tints the smoke by the ritual's
 * medicine type. It also shrinks smoke to nothing while the lodge is inactive and plays or stops a
 * looping sound by ritual status. When a ritual turns Ongoing, each attendee that has a spawned
 * entity is sent to a spot around the first ritual position. Registered workers go to the centre,
 * and everyone else goes to a slot on one or two half circles. Slots are derived from the
 * attendee's rank in Id order, so each member gets a distinct spot. When the ritual turns Ending,
 * the same entities receive the ending step duration and their current positions.
 */
using System;
using System.Linq;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities.Buildings
{
    public class SpiritLodgeEntity : BuildingEntity
    {
        [SerializeField]
        private ParticleSystem smokeParticleSystem;

        [Header("Ritual")]
        [Tooltip("Minimum radius attendees will position around ritual position.")]
        [SerializeField]
        private float minAttendeeRadius = 1f;

        [Tooltip("Maximum radius attendees will position around ritual position.")]
        [SerializeField]
        private float maxAttendeeRadius = 1.5f;

        [Tooltip("How much the radius increases per member attending the ritual.")]
        [SerializeField]
        private float radiusIncreasePerAttendee = 0.05f;

        [Tooltip("Random range that will be added to the attendee position.")]
        [SerializeField]
        private float attendeeRandomOffsetRange = 0.15f;

        [Tooltip("How many attendees are required before ritual gets split into two circles.")]
        [SerializeField]
        private int minAgentsForTwoCircles = 15;

        [Tooltip("When split into a second circle, how many of the attendees will be in the outer circle.")]
        [SerializeField]
        [Range(0.1f, 1f)]
        private float fractionOfAttendeesInOuterCircle = 0.7f;

        [Tooltip("How much larger the outer circle is compared to the inner circle.")]
        [SerializeField]
        private float outerCircleRadiusFactor = 1.5f;

        [Header("Smoke Colors")]
        [SerializeField]
        private ParticleSystem.MinMaxGradient yellow;

        [SerializeField]
        private ParticleSystem.MinMaxGradient red;

        [SerializeField]
        private ParticleSystem.MinMaxGradient green;

        [ManualInjectIntoPrefab]
        public SpiritLodge SpiritLodge { get; set; }

        [Inject] private AgentEntityFactory _agentEntityFactory;
        [Inject] private ITileService _tileService;

        public override void Start()
        {
            base.Start();

            // Placement previews hide the smoke and make no subscriptions.
            if (Mode == BuildingEntityMode.BeingPlaced)
            {
                smokeParticleSystem.gameObject.SetActive(false);
                return;
            }

            // DistinctUntilChanged reassigns the colour only when the medicine type actually
            // changes, not on every other ritual update.
            SpiritLodge.Ritual
                .OnChangedAsObservable()
                .Select(r => r.MedicineType)
                .DistinctUntilChanged()
                .SmartObserveOnMainThread()
                .Subscribe(
                    medicineType =>
                    {
                        var colorOverLifetimeModule = smokeParticleSystem.colorOverLifetime;
                        colorOverLifetimeModule.color = GetSmokeParticleColor(medicineType);
                    }
                )
                .AddTo(this);

            var smokeParticleMainModule = smokeParticleSystem.main;
            // Captured once, so reactivation restores the prefab's original maximum start size
            // even after it has been set to 0.
            var smokeParticleStartSizeMax = smokeParticleMainModule.startSize.constantMax;
            SpiritLodge.Activatable.OnChangedAsObservable()
                .Subscribe(
                    _ =>
                    {
                        var startSizeMinMaxCurve = smokeParticleMainModule.startSize;
                        // Setting the maximum start size to zero makes newly emitted smoke
                        // particles invisible while the lodge is inactive, without stopping the
                        // particle system.
                        startSizeMinMaxCurve.constantMax = SpiritLodge.Activatable.Active ? smokeParticleStartSizeMax : 0f;

                        smokeParticleMainModule.startSize = startSizeMinMaxCurve;
                    }
                )
                .AddTo(this);

            // Both the requesting phase and the ongoing phase keep the sound playing; every other
            // status stops it. DistinctUntilChanged posts each play or stop only once per change.
            SpiritLodge.Ritual
                .OnChangedAsObservable()
                .Select<IRitual, EventAction>(
                    ritual =>
                    {
                        switch (ritual.Status)
                        {
                            case RitualStatus.ForWhichAttendeesAreBeingRequested:
                            case RitualStatus.Ongoing:
                                return EventAction.PlaySound;
                            default:
                                return EventAction.StopSound;
                        }
                    }
                )
                .DistinctUntilChanged()
                .SmartObserveOnMainThread()
                .Subscribe(eventAction => { FabricEventManager.PostEvent(FabricEventName.BUILD_Spiritlodge_AttendeesRequested, eventAction, gameObject); })
                .AddTo(this);

            SpiritLodge.Ritual.OnRitualStatusChangedAsObservable()
                .Where(status => status == RitualStatus.Ongoing)
                .SmartObserveOnMainThread()
                .Subscribe(_ => OnRitualOngoing())
                .AddTo(this);

            SpiritLodge.Ritual.OnRitualStatusChangedAsObservable()
                .Where(status => status == RitualStatus.Ending)
                .SmartObserveOnMainThread()
                .Subscribe(_ => OnRitualEnding())
                .AddTo(this);
        }

        private void OnRitualOngoing()
        {
            foreach (var attendee in SpiritLodge.Ritual.Attendees)
            {
                // Attendees without a spawned entity are skipped, so the model may list agents
                // that are not shown.
                if (!_agentEntityFactory.ExistsAgentWithId(attendee.Id))
                {
                    continue;
                }

                var attendeeEntity = _agentEntityFactory.FindById(attendee.Id);

                // Every attendee, whether shaman or not, is arranged around the first ritual
                // position only.
                var movementCosts = _tileService.Get(SpiritLodge.RitualPositions.First()).MovementCosts;
                var ritualPosition = SpiritLodge.RitualPositions.First().ToVector3();
                // A registered worker of the lodge is the shaman and is sent to the ritual centre,
                // facing that same point.
                if (SpiritLodge.Workers.IsRegistered(attendee))
                {
                    MoveShaman(attendeeEntity, ritualPosition, movementCosts);
                }
                else
                {
                    MoveAttendee(attendeeEntity, ritualPosition, movementCosts);
                }
            }
        }

        private void MoveShaman(AgentEntity shamanEntity, Vector3 ritualPosition, IMovementCosts movementCosts)
        {
            shamanEntity.OnRitualOngoingAsAttendee(ritualPosition, ritualPosition, movementCosts);
        }

        private void MoveAttendee(AgentEntity attendeeEntity, Vector3 ritualPosition, IMovementCosts movementCosts)
        {
            var targetPositionForAgent = GetUniqueAttendeePositionForRitual(attendeeEntity.Agent);
            // A random shift of up to attendeeRandomOffsetRange on x and z keeps the circle from
            // looking perfectly regular.
            targetPositionForAgent += RandomOffset;

            attendeeEntity.OnRitualOngoingAsAttendee(targetPositionForAgent, ritualPosition, movementCosts);
        }

        /// <summary>
        /// Grows with the crowd: 11 attendees give (11 - 1) * 0.05 + 1 = 1.5.
        /// </summary>
        private float AttendeeRadius => (SpiritLodge.Ritual.Attendees.Count() - 1) * radiusIncreasePerAttendee + minAttendeeRadius;

        private Vector3 RandomOffset => new Vector3(Random.Range(-attendeeRandomOffsetRange, attendeeRandomOffsetRange), 0, Random.Range(-attendeeRandomOffsetRange, attendeeRandomOffsetRange));

        private Vector3 GetUniqueAttendeePositionForRitual(Agent attendee)
        {
            var allAttendees = SpiritLodge.Ritual.Attendees.Count();
            var futureCenter = SpiritLodge.RitualPositions.First().ToVector3();

            // With the defaults, any crowd of 11 or more reaches the 1.5 maximum.
            var radius = Mathf.Clamp(AttendeeRadius, minAttendeeRadius, maxAttendeeRadius);

            var isAttendanceLargeEnoughToJustifyOuterCircle = allAttendees >= minAgentsForTwoCircles;

            // Below the threshold everyone shares a single circle and the inner count is 0. With
            // 20 attendees, ceil(20 * 0.7) = 14 go outside and 6 inside.
            var attendeesInOuterCircle = isAttendanceLargeEnoughToJustifyOuterCircle ? Mathf.CeilToInt(allAttendees * fractionOfAttendeesInOuterCircle) : allAttendees;
            var attendeesInInnerCircle = allAttendees - attendeesInOuterCircle;
            var attendeeRitualPositionId = GetRitualPositionId(attendee);

            if (isAttendanceLargeEnoughToJustifyOuterCircle)
            {
                // Ranks at or past the outer count belong to the inner circle, whose radius is
                // divided by the factor. Outer ranks get the radius multiplied, so 1.5 becomes
                // 2.25 and 1.0 respectively.
                if (attendeeRitualPositionId >= attendeesInOuterCircle)
                {
                    radius /= outerCircleRadiusFactor;
                }
                else
                {
                    radius *= outerCircleRadiusFactor;
                }
            }

            // A lone attendee stands directly on the negative z side of the centre, at the radius.
            if (allAttendees == 1)
            {
                return new Vector3(futureCenter.x, 0, futureCenter.z - radius);
            }

            var amountOfPositionsInCurrentCircle = attendeeRitualPositionId < attendeesInOuterCircle ? attendeesInOuterCircle : attendeesInInnerCircle;
            // Slots are spaced across half a turn with both ends used. Fourteen outer slots are PI
            // / 13 apart and six inner slots are PI / 5 apart.
            var positionAngleDifference = Mathf.PI / (amountOfPositionsInCurrentCircle - 1);
            // The modulo maps inner ranks back to 0-based slots, so with 14 outer positions, rank
            // 16 becomes inner slot 2.
            var firstPositionAngle = Mathf.PI + attendeeRitualPositionId % amountOfPositionsInCurrentCircle * positionAngleDifference;

            // Angles run from PI to 2 PI, where the sine is never positive. Slots therefore sweep
            // from centre.x - radius to centre.x + radius on the negative z side.
            var x = futureCenter.x + radius * Mathf.Cos(firstPositionAngle);
            var z = futureCenter.z + radius * Mathf.Sin(firstPositionAngle);
            return new Vector3(x, 0, z);
        }

        private int GetRitualPositionId(Agent attendee)
        {
            // Ordering by Id gives each attendee the same rank no matter how Attendees enumerates.
            // IndexOf returns -1 for an agent not in the list.
            var attendees = SpiritLodge.Ritual.Attendees.OrderBy(a => a.Id).ToList();
            var attendeeId = attendees.IndexOf(attendee);
            return attendeeId;
        }

        private void OnRitualEnding()
        {
            foreach (var attendee in SpiritLodge.Ritual.Attendees)
            {
                if (!_agentEntityFactory.ExistsAgentWithId(attendee.Id))
                {
                    continue;
                }

                var attendeeEntity = _agentEntityFactory.FindById(attendee.Id);
                // Each attendee's ending step starts from its model position, not from the spot
                // its entity was sent to.
                var attendeePosition = attendee.CurrentPosition.ToVector3();

                attendeeEntity.OnRitualEndingAsAttendee(SpiritLodge.Ritual.EndingStepDurationInTicks, attendeePosition);
            }
        }

        private ParticleSystem.MinMaxGradient GetSmokeParticleColor(MedicineType type)
        {
            switch (type)
            {
                case MedicineType.Red:
                    return red;
                case MedicineType.Yellow:
                    return yellow;
                case MedicineType.Green:
                    return green;
                default:
                    // Only red, yellow and green have smoke colours; any other medicine type
                    // throws here inside the colour subscription.
                    throw new ArgumentOutOfRangeException(nameof(type), type, $"Missing {nameof(MedicineType)} {type} smoke color!");
            }
        }
    } // class SpiritLodgeEntity
} // namespace RALVALOR.Game.Entities.Buildings
