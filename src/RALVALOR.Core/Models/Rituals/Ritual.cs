/*
 * Runs one lodge ritual as a state machine advanced by Tick: Ready, then attendees are requested,
 * then it is ongoing, then ending, and back to Ready with a cooldown. Start checks the
 * unavailability reasons, pays the medicine from the account and seats the lodge's registered
 * shamans. Attend adds others only while attendees are requested. The status lives in a reactive
 * property, every change also goes out through the changed subject, and points are emitted when
 * the ongoing step ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.SpiritualUpgrades;
using UniRx;

namespace RALVALOR.Core.Models.Rituals
{
    public class Ritual : IRitual
    {
        private readonly RitualDefinition _definition;
        private readonly IRegistration<Agent> _shamans;
        private readonly Activatable _activatable;
        private readonly RitualModifiers _modifiers;
        private readonly IResourceStorage _account;
        private readonly List<Agent> _attendees = new();
        private readonly Subject<IRitual> _changed = new();
        private readonly Subject<(SpiritualUpgradeTreeType, int)> _spiritualPointsGained = new();
        private readonly ReactiveProperty<RitualStatus> _status = new(RitualStatus.Ready);
        private MedicineType _medicineType = MedicineType.Yellow;
        /// <summary>
        /// Fixed at Start, so the points later go to the medicines actually paid.
        /// </summary>
        private MedicineType[] _paidMedicines = Array.Empty<MedicineType>();
        /// <summary>
        /// Ticks left in the current step, set by ChangeStatus and counted down by Tick.
        /// </summary>
        private int _ticksLeftInStep;

        public Ritual(RitualDefinition definition, IRegistration<Agent> shamans, Activatable activatable,
            RitualModifiers modifiers, IResourceStorage account)
        {
            _definition = definition;
            _shamans = shamans;
            _activatable = activatable;
            _modifiers = modifiers;
            _account = account;
        }

        public RitualStatus Status => _status.Value;

        public MedicineType MedicineType
        {
            get => _medicineType;
            set
            {
                _medicineType = value;
                _changed.OnNext(this);
            }
        }

        public bool CanChangeMedicineType => Status == RitualStatus.Ready;

        public bool CanStartRitual => Status == RitualStatus.Ready && !GetUnavailabilityReasons().Any();

        public float CooldownLeftInTicks { get; private set; }

        public int EndingStepDurationInTicks => _definition.EndingStepDurationInTicks;

        /// <summary>
        /// A copy, so callers cannot change the attendees and it does not shift when someone
        /// attends later.
        /// </summary>
        public IReadOnlyList<Agent> Attendees => _attendees.ToArray();

        public IEnumerable<RitualUnavailabilityReason> GetUnavailabilityReasons()
        {
            if (CooldownLeftInTicks > 0)
            {
                yield return RitualUnavailabilityReason.Cooldown;
            }

            if (!_activatable.Active)
            {
                yield return RitualUnavailabilityReason.BuildingInactive;
            }

            if (_shamans.Count == 0)
            {
                yield return RitualUnavailabilityReason.NoShaman;
            }

            // Each used medicine needs the full cost on its own: with all medicines in use, green,
            // red and yellow must each hold MedicineCosts.
            if (UsedMedicines.Any(type => !_account.Has(type.ToResourceType(), _definition.MedicineCosts)))
            {
                yield return RitualUnavailabilityReason.NotEnoughMedicine;
            }
        }

        /// <summary>
        /// Pays the medicine, and the shamans of the lodge are the first attendees.
        /// </summary>
        public void Start()
        {
            if (!CanStartRitual)
            {
                return;
            }

            _paidMedicines = UsedMedicines.ToArray();
            foreach (MedicineType type in _paidMedicines)
            {
                _account.Remove(type.ToResourceType(), _definition.MedicineCosts);
            }

            // Shamans registered after this point join only through Attend.
            _attendees.AddRange(_shamans.Registrants);
            ChangeStatus(RitualStatus.ForWhichAttendeesAreBeingRequested, _definition.AttendeesRequestDurationInTicks);
        }

        public void Attend(Agent agent)
        {
            if (Status == RitualStatus.ForWhichAttendeesAreBeingRequested && !_attendees.Contains(agent))
            {
                _attendees.Add(agent);
                _changed.OnNext(this);
            }
        }

        /// <summary>
        /// The current step or the cooldown goes on; a step that is over gives way to the next one. Once the ritual has
        /// gone on, the spiritual tree of each medicine it used gains its points.
        /// </summary>
        public void Tick()
        {
            // In Ready only the cooldown runs, one tick per call; with none left nothing is
            // signalled.
            if (Status == RitualStatus.Ready)
            {
                if (CooldownLeftInTicks > 0)
                {
                    CooldownLeftInTicks--;
                    _changed.OnNext(this);
                }

                return;
            }

            // Decrementing first means a step set to 3 ends on its third Tick; a duration of 0 or
            // 1 ends on the first.
            if (--_ticksLeftInStep > 0)
            {
                return;
            }

            switch (Status)
            {
                case RitualStatus.ForWhichAttendeesAreBeingRequested:
                    ChangeStatus(RitualStatus.Ongoing, _definition.DurationInTicks);
                    break;
                case RitualStatus.Ongoing:
                    // One emission per paid medicine: with all three paid, three trees each get
                    // SpiritualPoints.
                    foreach (MedicineType type in _paidMedicines)
                    {
                        _spiritualPointsGained.OnNext((type.ToSpiritualUpgradeTreeType(), _definition.SpiritualPoints));
                    }

                    ChangeStatus(RitualStatus.Ending, _definition.EndingStepDurationInTicks);
                    break;
                // Reached from Ending: attendees are released and the cooldown starts, so the
                // ritual cannot start again until the cooldown reaches 0.
                default:
                    _attendees.Clear();
                    CooldownLeftInTicks = _definition.CooldownInTicks;
                    ChangeStatus(RitualStatus.Ready, 0);
                    break;
            }
        }

        public IObservable<IRitual> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        public IObservable<RitualStatus> OnRitualStatusChangedAsObservable()
        {
            // Skip(1) drops the current status replayed on subscribe, leaving only changes.
            return _status.Skip(1);
        }

        public IObservable<(SpiritualUpgradeTreeType Tree, int Points)> OnSpiritualPointsGainedAsObservable()
        {
            return _spiritualPointsGained;
        }

        /// <summary>
        /// Builds a new array each time it is read.
        /// </summary>
        private IEnumerable<MedicineType> UsedMedicines => _modifiers.UseAllMedicines
            ? new[] { MedicineType.Green, MedicineType.Red, MedicineType.Yellow }
            : new[] { MedicineType };

        private void ChangeStatus(RitualStatus status, int durationInTicks)
        {
            _ticksLeftInStep = durationInTicks;
            // The status is set before the changed signal so subscribers read the new step.
            _status.Value = status;
            _changed.OnNext(this);
        }
    }
}
