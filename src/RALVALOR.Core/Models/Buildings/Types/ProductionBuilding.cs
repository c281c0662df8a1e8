using System;
using System.Collections.Generic;
using System.Linq;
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
    /// A building whose workers make the resource its type names: each tick every worker at work adds one to the
    /// progress; a full progress takes its share from where the workers work in the building's area (if the building
    /// takes from its area) and the input from the quadrant's account, and yields the outcome into that account
    /// (research points into the tribe's, the centre's).
    /// </summary>
    public class ProductionBuilding : Building, IWorkersBuilding, IActivatableBuilding, IDestroyableBuilding,
        IHasDescriptionBuilding, IHasProgress, ITickingBuilding
    {
        private readonly BuildingDefinition _definition;
        private readonly BuildingTaskModifiers _taskModifiers;
        private readonly BuildingTaskModifiers _allBuildingsModifiers;
        private readonly IProductionSource _source;
        private readonly IResourceStorage _center;
        private readonly ReactiveProperty<float> _progress = new();
        private readonly HashSet<Agent> _atWork = new();

        public ProductionBuilding(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water,
            BuildingDefinition definition, BuildingsModifiers modifiers, IProductionSource source, IResourceStorage centerAccount)
            : base(type, center, quadrantId, water)
        {
            _definition = definition;
            _taskModifiers = modifiers.GetTaskModifiers(type);
            _allBuildingsModifiers = modifiers.AllBuildings;
            _source = source;
            _center = centerAccount;
            Workers = new Registration<Agent>(RegistrationType.Workers, definition.Workers, true, true);
            OutcomeResourceType = type.ToProducedResourceType().Value;
        }

        public IRegistration<Agent> Workers { get; }

        public override IObservable<bool> IsActuallyActive => Activatable.OnChangedAsObservable()
            .CombineLatest(Workers.OnChangedAsObservable(), (active, workers) => active && workers.Count > 0);

        public override int AreaRadius => _definition.AreaRadius;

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

        /// <summary>
        /// Where the worker works: the place of the area that holds what the building takes, else the building.
        /// </summary>
        public Position WorkPlaceOf(Agent agent)
        {
            return _source?.WorkPlaceOf(agent, Area) ?? Center;
        }

        /// <summary>
        /// The worker stands at its place of work this tick: it counts as at work where there is something to work on.
        /// </summary>
        public void Work(Agent agent)
        {
            if (_source == null || _source.WorkPlaceOf(agent, Area) == agent.CurrentPosition)
            {
                _source?.Work(agent);
                _atWork.Add(agent);
            }
        }

        /// <summary>
        /// The workers at work since the last tick add to the progress; a full one is a round of production once
        /// there is the input, somewhere to deliver to and something to take (until then it stays full).
        /// </summary>
        public void Tick(IResourceStorage account)
        {
            List<Agent> atWork = _atWork.Where(Workers.IsRegistered).ToList();
            _atWork.Clear();
            if (!Active || atWork.Count == 0)
            {
                return;
            }

            float progress = Math.Min(Progress + atWork.Count, MaxProgress);
            if (progress >= MaxProgress && account.Has(_definition.ProductionInput) && CanDeliver &&
                (_source == null || _source.Take(atWork)))
            {
                progress = 0;
                account.Remove(_definition.ProductionInput);
                Deliver(OutcomeResourceType == ResourceType.ResearchPoints ? _center : account, Outcome);
            }

            _progress.Value = progress;
        }

        public IObservable<IHasProgress> OnProgressChangedAObservable()
        {
            return _progress.Select(_ => (IHasProgress)this);
        }

        /// <summary>
        /// Whether a round's outcome has somewhere to go.
        /// </summary>
        protected virtual bool CanDeliver => true;

        protected virtual void Deliver(IResourceStorage account, float outcome)
        {
            account.Produce(OutcomeResourceType, outcome);
        }

        private float Sum(IModifications forType, IModifications forAll)
        {
            return forType.Sum(ModificationsContext) + forAll.Sum(ModificationsContext);
        }
    }
}
