/*
 * Supplies the ritual section with commands, observables and tooltip texts for a building that
 * implements IRitualBuilding. Starting a ritual and choosing a medicine both pass guards on the
 * ritual's state and the all-medicines modifier before a sound event is posted and the ritual is
 * changed. Each property read builds a fresh observable from the ritual's change streams, the
 * resource storage or the tribe's discontent.
 */
using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using static Fabric.EventAction;

namespace RALVALOR.Game.UI.SelectedBuilding.Ritual
{
    public class RitualViewModel
    {
        private static readonly LocaKey SpiritualNeedDescriptionLabelLocaKey = new LocaKey(TableReferenceId.Needs, "ritual.spiritualNeedDescription");
        private static readonly LocaKey StartRitualLocaKey = new LocaKey(TableReferenceId.UI, "ritual.start");
        private static readonly LocaKey RitualMedicineDescriptionLocaKey = new LocaKey(TableReferenceId.UI, "ritual.medicine.description");
        
        private readonly IBuilding _building;
        private readonly ITribeDiscontent _tribeDiscontent;
        private readonly Modifiers _modifiers;
        private readonly IResourceStorage _resourceStorage;
        /// <summary>
        /// Evaluated on every use, not cached at construction.
        /// </summary>
        private bool UsesAllMedicine => _modifiers.Buildings.SpiritLodge.Ritual.UseAllMedicines;

        public RitualViewModel(IBuilding building, ITribeDiscontent tribeDiscontent, Modifiers modifiers, IResourceStorage resourceStorage)
        {
            _building = building;
            _tribeDiscontent = tribeDiscontent;
            _modifiers = modifiers;
            _resourceStorage = resourceStorage;
        }

        public bool HasRitual => _building is IRitualBuilding;

        public string SpiritualNeedDescription => SpiritualNeedDescriptionLabelLocaKey.Localize();

        /// <summary>
        /// This is a direct cast that throws for other buildings, so every member using it relies
        /// on HasRitual being checked first, as RitualView does.
        /// </summary>
        private IRitualBuilding RitualBuilding => (IRitualBuilding)_building;

        public void Start()
        {
            // The sound is posted only when the ritual can start, and it is posted before Start is
            // called.
            if (RitualBuilding.Ritual.CanStartRitual)
            {
                FabricEventManager.PostEvent(FabricEventName.RitualStart, PlaySound);
                RitualBuilding.Ritual.Start();
            }
        }
        
        /// <summary>
        /// Emits the class name "transparent" together with a flag that is true only when the
        /// status is Ready but CanStartRitual is false.
        /// </summary>
        public IObservable<Tuple<string, bool>> ButtonTransparentClassName => RitualBuilding
            .OnCanStartChangedAsObservable()
            .Select(_ =>
                Tuple.Create("transparent",
                    RitualBuilding.Ritual.Status is RitualStatus.Ready && !RitualBuilding.Ritual.CanStartRitual));
        /// <summary>
        /// DistinctUntilChanged drops updates that leave the status unchanged, so a new class name
        /// is emitted only when the status changes.
        /// </summary>
        public IObservable<string> StatusClassName => RitualBuilding.Ritual.OnChangedAsObservable()
            .Select(r => r.Status)
            .DistinctUntilChanged()
            .Select(status => $"ritual-{status.ToKebabCase()}");

        /// <summary>
        /// Yields a function rather than a string, so the text is built each time the function is
        /// called. While the ritual is not Ready, or it can start, the text is the plain start
        /// label. Otherwise it lists each unavailability reason in red, one per line, and an empty
        /// list of reasons gives an empty string.
        /// </summary>
        public IObservable<Func<string>> StartRitualButtonTooltip => RitualBuilding
            .OnCanStartChangedAsObservable()
            .Localize(_ => () =>
            {
                if (RitualBuilding.Ritual.Status != RitualStatus.Ready || RitualBuilding.Ritual.CanStartRitual)
                {
                    return StartRitualLocaKey.Localize();
                }
                
                var description = string.Empty;
                
                foreach (var reason in RitualBuilding.Ritual.GetUnavailabilityReasons())
                {
                    description += $"{reason.ToLocaKey().Localize().ToRed()}\n";
                }
                
                return description;
            });
        
        public IObservable<string> Cooldown => RitualBuilding.Ritual.OnChangedAsObservable()
            .Select(r => r.CooldownLeftInTicks)
            .Localize(ticks => ticks.LocalizeTimespan());

        /// <summary>
        /// Emits the stored amount of the medicine's resource type, formatted with one decimal
        /// place.
        /// </summary>
        public IObservable<string> GetMedicineAmount(MedicineType type) => _resourceStorage
            .OnChangedAsObservable(type.ToResourceType())
            .Select(amount => $"{amount:0.0}");
         
        public bool IsEnabled(MedicineType type) => RitualBuilding.MedicineDistributions
            .GetDistribution(type.ToMedicineConsumption())
            .Enabled;
        
        /// <summary>
        /// Under the all-medicines modifier, every medicine button is flagged active; otherwise
        /// only the selected type is. Updates are limited to changes of the selection.
        /// </summary>
        public IObservable<Tuple<string, bool>> GetMedicineActiveClass(MedicineType type) => RitualBuilding.Ritual.OnChangedAsObservable()
            .Select(r => r.MedicineType)
            .DistinctUntilChanged()
            .Select(s => Tuple.Create("active", UsesAllMedicine || s == type));

        public void SelectMedicine(MedicineType medicineType)
        {
            // Choosing the current type, choosing any type while CanChangeMedicineType is false,
            // or choosing under the all-medicines modifier does nothing, and no sound is posted.
            if (RitualBuilding.Ritual.MedicineType == medicineType || !RitualBuilding.Ritual.CanChangeMedicineType || UsesAllMedicine)
            {
                return;
            }
            
            FabricEventManager.PostEvent(FabricEventName.RitualChangeMedicineType, PlaySound);
            RitualBuilding.Ritual.MedicineType = medicineType;
        }

        /// <summary>
        /// A function, so the localized text is fetched each time it is called rather than once at
        /// bind time.
        /// </summary>
        public Func<string> MedicineDescription => () => RitualMedicineDescriptionLocaKey.Localize();
        
        /// <summary>
        /// Emits the tribe's spiritual need value, colorized, on each change of the discontent.
        /// </summary>
        public IObservable<string> TribeSpiritualNeed =>
            _tribeDiscontent.OnChangedAsObservable()
                .Select(d => d.GetNeedValue(NeedType.Spiritual).ColorizeNeed());
    }
}
