using System;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The hunters make food of the animals of the hall's area and, if told to, go and destroy locust hives.
    /// </summary>
    public class HuntersHall : ProductionBuilding, IShouldKillLocustHivesBuilding
    {
        private readonly ReactiveProperty<bool> _shouldKillLocustHives = new();

        public HuntersHall(Position center, QuadrantId quadrantId, ITileWater water, BuildingDefinition definition,
            BuildingsModifiers modifiers, IProductionSource animals)
            : base(BuildingType.HuntersHall, center, quadrantId, water, definition, modifiers, animals, null)
        {
        }

        public bool ShouldKillLocustHives
        {
            get => _shouldKillLocustHives.Value;
            set => _shouldKillLocustHives.Value = value;
        }

        public IObservable<bool> OnShouldKillLocustHivesChangedAsObservable()
        {
            return _shouldKillLocustHives;
        }
    }
}
