/*
 * Wraps each serialized tree definition in a runtime tree that reads relics from the centre
 * account. It turns every upgrade a tree reports as chosen into building modifications. Ritual
 * buildings placed later are hooked up so that their gained spiritual points flow into
 * IncrementProgress. WriteTo and ReadFrom save and restore each tree's points and chosen upgrades.
 * Because Restore reports the chosen upgrades again, loading re-applies their effects through the
 * same subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.SpiritualUpgrades
{
    /// <summary>
    /// The spiritual upgrade trees of the tribe, one per tree type of the data. The rituals of the spirit lodges give
    /// them their points, and a chosen upgrade takes its effect.
    /// </summary>
    public class SpiritualUpgradesService : ISpiritualUpgradesService, IPersistentService
    {
        private readonly IReadOnlyDictionary<SpiritualUpgradeTreeType, SpiritualUpgradeTree> _trees;
        private readonly BuildingsModifiers _buildingsModifiers;

        /// <param name="resourceAccountService">The centre's account holds the tribe's relics.</param>
        public SpiritualUpgradesService(IDictionary<SpiritualUpgradeTreeType, SpiritualUpgradesTree> trees,
            IResourceAccountService resourceAccountService, BuildingsModifiers buildingsModifiers,
            IBuildingService buildingService)
        {
            _buildingsModifiers = buildingsModifiers;
            // The relic getter is called on each read, so trees always see the current amount in
            // the centre account.
            _trees = trees.ToDictionary(pair => pair.Key,
                pair => new SpiritualUpgradeTree(pair.Value, () => resourceAccountService.Center.Amount(ResourceType.Relic)));
            // The definition is captured per tree, so each chosen upgrade looks up its effect in
            // its own tree's data.
            foreach ((SpiritualUpgradeTreeType treeType, SpiritualUpgradesTree definition) in trees)
            {
                _trees[treeType].OnSpiritualUpgradeChosenAsObservable()
                    .Subscribe(upgrade => TakeEffect(definition.GetEffect(upgrade)));
            }

            // Placed buildings that are not ritual buildings give null and get no subscription.
            buildingService.OnBuildingPlacedAsObservable().Subscribe(building =>
                (building as IRitualBuilding)?.Ritual.OnSpiritualPointsGainedAsObservable()
                .Subscribe(gained => IncrementProgress(gained.Tree, gained.Points)));
        }

        public ISpiritualUpgradeTree GetTree(SpiritualUpgradeTreeType treeType)
        {
            // An unknown tree type throws KeyNotFoundException; the same holds for
            // IncrementProgress.
            return _trees[treeType];
        }

        public void IncrementProgress(SpiritualUpgradeTreeType treeType, int amount)
        {
            _trees[treeType].IncrementProgress(amount);
        }

        public void WriteTo(GameData gameData)
        {
            gameData.journeys.spiritualUpgradeTrees = _trees.Values.Select(tree => new JourneysData.SpiritualUpgradeTreeData
            {
                treeType = tree.TreeType,
                spiritualPoints = tree.SpiritualPointsCurrent,
                chosenUpgrades = tree.ChosenUpgrades.Select(upgrade => upgrade.Definition.Type).ToList()
            }).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            foreach (var tree in gameData.journeys.spiritualUpgradeTrees)
            {
                // A saved tree type that is missing from the current data throws here.
                _trees[tree.treeType].Restore(tree.spiritualPoints, tree.chosenUpgrades);
            }
        }

        /// <summary>
        /// The upgrade's modification of a building type's work (once, however often it is told as chosen), or the
        /// switch of the rituals to every medicine.
        /// </summary>
        private void TakeEffect(SpiritualUpgradeEffectDefinition effect)
        {
            // Upgrades without effect data have no model effect.
            if (effect == null)
            {
                return;
            }

            // The switch is enabled under the upgrade's own key; the effect then still goes
            // through the modification step below.
            if (effect.RitualsUseAllMedicines)
            {
                _buildingsModifiers.SpiritLodge.Ritual.UseAllMedicinesModifications.Enable(effect.Upgrade);
            }

            // Removing by the upgrade key before adding keeps a single modification when one
            // upgrade is reported again, as after Restore or ForceUnlock; a category with no
            // modifications gives null and is skipped.
            IModifications modifications = _buildingsModifiers.GetTaskModifiers(effect.BuildingType).Get(effect.Category);
            modifications?.Remove(effect.Upgrade);
            modifications?.Add(new Modification(effect.Upgrade, effect.Upgrade.ToNameLocaKey(), effect.Value));
        }
    }
}
