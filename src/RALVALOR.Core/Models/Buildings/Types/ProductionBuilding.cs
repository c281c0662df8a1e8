using System;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A building whose workers make the resource its type names: each tick every worker adds one to the progress;
    /// a full progress yields the outcome into the quadrant's account.
    /// </summary>
    public class ProductionBuilding : Building, IWorkersBuilding, IActivatableBuilding, IDestroyableBuilding,
        IHasDescriptionBuilding, IHasProgress, ITickingBuilding
    {
        private readonly BuildingDefinition _definition;
        private readonly BuildingTaskModifiers _taskModifiers;
        private readonly BuildingTaskModifiers _allBuildingsModifiers;
        private readonly ReactiveProperty<float> _progress = new();

        public ProductionBuilding(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water,
            BuildingDefinition definition, BuildingsModifiers modifiers)
            : base(type, center, quadrantId, water)
        {
            _definition = definition;
            _taskModifiers = modifiers.GetTaskModifiers(type);
            _allBuildingsModifiers = modifiers.AllBuildings;
            Workers = new Registration<Agent>(RegistrationType.Workers, definition.Workers, true, true);
            OutcomeResourceType = type.ToProducedResourceType().Value;
        }

        public IRegistration<Agent> Workers { get; }

        public override IObservable<bool> IsActuallyActive => Activatable.OnChangedAsObservable()
            .CombineLatest(Workers.OnChangedAsObservable(), (active, workers) => active && workers.Count > 0);

        public ResourceType OutcomeResourceType { get; }

        public float Progress => _progress.Value;

        /// <summary>
        /// The production time, longer or shorter by the sum of the time modifications (a fraction of it).
        /// </summary>
        public float MaxProgress => _definition.ProductionTimeInTicks *
                                    (1 + Sum(_taskModifiers.ProductionTimeModifications, _allBuildingsModifiers.ProductionTimeModifications));

        /// <summary>
        /// The outcome, raised by the sum of the outcome modifications (research points have their own).
        /// </summary>
        public float Outcome => _definition.ProductionOutcome * (1 + (OutcomeResourceType == ResourceType.ResearchPoints
            ? Sum(_taskModifiers.ResearchPointsOutcomeModifications, _allBuildingsModifiers.ResearchPointsOutcomeModifications)
            : Sum(_taskModifiers.ProductionOutcomeModifications, _allBuildingsModifiers.ProductionOutcomeModifications)));

        public void Tick(IResourceStorage account)
        {
            if (!Active || Workers.Count == 0)
            {
                return;
            }

            float progress = Progress + Workers.Count;
            if (progress >= MaxProgress)
            {
                progress -= MaxProgress;
                account.Add(OutcomeResourceType, Outcome);
            }

            _progress.Value = progress;
        }

        public IObservable<IHasProgress> OnProgressChangedAObservable()
        {
            return _progress.Select(_ => (IHasProgress)this);
        }

        private float Sum(IModifications forType, IModifications forAll)
        {
            return forType.Sum(ModificationsContext) + forAll.Sum(ModificationsContext);
        }
    }
}
