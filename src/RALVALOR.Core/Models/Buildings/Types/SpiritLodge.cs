/*
 * Holds a ritual built from the lodge's own worker registration, activation state and medicine
 * account, and advances it once per Tick. Farms deliver herbs through DeliverFromFarm, which maps
 * each herb to its medicine colour and produces that medicine into this same account.
 * OnCanStartChangedAsObservable re-reads whether the ritual can start whenever the ritual, the
 * activation state or any of the three medicine amounts changes.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Models.Tiles.Water;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The lodge of the shamans: it holds the rituals and turns the farms' herbs into medicine.
    /// </summary>
    public class SpiritLodge : Building, IRitualBuilding, IWorkersBuilding, IActivatableBuilding, IDestroyableBuilding,
        IHasMedicineAccountBuilding, ITickingBuilding
    {
        private readonly Ritual _ritual;
        private readonly IResourceStorage _account;

        public SpiritLodge(Position center, QuadrantId quadrantId, ITileWater water, BuildingDefinition definition,
            RitualDefinition ritualDefinition, RitualModifiers ritualModifiers, IResourceStorage account,
            IMedicineDistributions medicineDistributions)
            : base(BuildingType.SpiritLodge, center, quadrantId, water)
        {
            _account = account;
            // The registration is sized by the definition's worker count and is the one handed to
            // the ritual on the next line.
            Workers = new Registration<Agent>(RegistrationType.Workers, definition.Workers, true, true);
            // Built after Workers, because the ritual takes that registration as well as
            // Activatable and the lodge's account.
            _ritual = new Ritual(ritualDefinition, Workers, Activatable, ritualModifiers, account);
            MedicineDistributions = medicineDistributions;
        }

        public IRegistration<Agent> Workers { get; }

        public IRitual Ritual => _ritual;

        /// <summary>
        /// The tiles around the lodge; the first is where the ritual is held.
        /// </summary>
        public IReadOnlyList<Position> RitualPositions => Center.NeighbouringPositions;

        public MedicineCollection MedicineCollection { get; } = new();

        public IMedicineDistributions MedicineDistributions { get; }

        public IObservable<bool> OnCanStartChangedAsObservable()
        {
            // Each event from the five sources re-reads CanStartRitual, and DistinctUntilChanged
            // passes on only changes of the answer: a red medicine amount going from 3 to 4 while
            // the answer stays true emits nothing.
            return Observable.Merge(
                    _ritual.OnChangedAsObservable().AsUnitObservable(),
                    Activatable.OnChangedAsObservable().AsUnitObservable(),
                    _account.OnChangedAsObservable(ResourceType.MedicineGreen).AsUnitObservable(),
                    _account.OnChangedAsObservable(ResourceType.MedicineRed).AsUnitObservable(),
                    _account.OnChangedAsObservable(ResourceType.MedicineYellow).AsUnitObservable())
                .Select(_ => Ritual.CanStartRitual)
                .DistinctUntilChanged();
        }

        public void DeliverFromFarm(ResourceType herb, float amount)
        {
            // Calendula gives yellow, echinacea red and burdock green; any other resource throws
            // ArgumentException before anything is produced.
            MedicineType medicine = herb switch
            {
                ResourceType.Calendula => MedicineType.Yellow,
                ResourceType.Echinacea => MedicineType.Red,
                ResourceType.Burdock => MedicineType.Green,
                _ => throw new ArgumentException($"{herb} is no medicinal herb.")
            };
            // The amount goes in unchanged, so 2.5 burdock produces 2.5 green medicine in the
            // lodge's account.
            _account.Produce(medicine.ToResourceType(), amount);
        }

        public void Tick(IResourceStorage account)
        {
            // Only the ritual advances; the account passed in is not used, as the lodge works with
            // its own.
            _ritual.Tick();
        }
    }
}
