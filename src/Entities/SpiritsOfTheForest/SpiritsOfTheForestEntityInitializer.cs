/*
 * Creates the forest-spirit effects once the SpiritsOfTheForest upgrade of the Unique spiritual
 * upgrade tree is unlocked. Zenject calls Initialize at startup: if the upgrade is already
 * unlocked, entities are created at once; otherwise it waits for that upgrade to be chosen in the
 * tree and creates them then. Creation makes one entity for each QuadrantId value through the
 * factory.
 */
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.SpiritsOfTheForest
{
    public class SpiritsOfTheForestEntityInitializer : IInitializable
    {
        private readonly ISpiritualUpgradesService _spiritualUpgradesService;
        
        private readonly SpiritsOfTheForestEntityFactory _entityFactory;

        private bool _isUpgradeUnlocked;
        
        [Inject]
        public SpiritsOfTheForestEntityInitializer(ISpiritualUpgradesService spiritualUpgradesService,
            SpiritsOfTheForestEntityFactory entityFactory)
        {
            _spiritualUpgradesService = spiritualUpgradesService;

            _entityFactory = entityFactory;
        }

        public void Initialize()
        {
            var tree = _spiritualUpgradesService.GetTree(SpiritualUpgradeTreeType.Unique);
            _isUpgradeUnlocked = tree.IsUnlocked(SpiritualUpgradeType.SpiritsOfTheForest);
            if (_isUpgradeUnlocked)
            {
                CreateEntity();
            }
            else
            {
                // Other upgrade choices are filtered out, so only choosing this upgrade creates
                // the entities.
                tree.OnSpiritualUpgradeChosenAsObservable()
                    .Where(upgradeType => upgradeType == SpiritualUpgradeType.SpiritsOfTheForest)
                    .Subscribe(_ => CreateEntity())
                    .AddToScene();
            }
        }

        private void CreateEntity()
        {
            // Every QuadrantId value gets an entity, including ones whose quadrant has no forest
            // tiles.
            Enums.GetValues<QuadrantId>().ForEach(quadrantId =>
            {
                _entityFactory.Create(quadrantId);
            });
        }
    }
}
