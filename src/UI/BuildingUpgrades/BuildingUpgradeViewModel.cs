/*
 * Turns one building upgrade into the texts, flags and state streams its tile shows, and forwards
 * clicks to UnlockBuildingUpgradeIntent. The name, icon class and level total are read once, when
 * the view binds. The description, current level and the unlocked, locked and finished classes are
 * rebuilt from the upgrade's change stream each time it fires. The description is delivered as a
 * function, so the tooltip text is put together only when that function is called.
 */
using System;
using System.Linq;
using System.Text;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradeViewModel
    {
        private static readonly LocaKey RequiresLocaKey =
            new(TableReferenceId.UI, "upgradeRequires");

        private static readonly LocaKey GainLocaKey =
            new(TableReferenceId.UI, "nextLevel");

        private readonly IBuildingUpgrade _upgrade;
        private readonly UnlockBuildingUpgradeIntent _unlockUpgradeIntent;

        public BuildingUpgradeViewModel(IBuildingUpgrade upgrade,
            UnlockBuildingUpgradeIntent unlockUpgradeIntent)
        {
            _upgrade = upgrade;
            _unlockUpgradeIntent = unlockUpgradeIntent;
        }

        /// <summary>
        /// The localized type name is wrapped in allcaps rich-text tags for display.
        /// </summary>
        public string Name => $"<allcaps>{_upgrade.Definition.Type.ToNameLocaKey().Localize()}</allcaps>";
        public string IconClassName => _upgrade.Definition.Type.ToUssClassName();

        /// <summary>
        /// Each change of the upgrade yields a builder function whose text is made of blocks
        /// separated by blank lines: the current effect, the next-level gain, the costs and cost
        /// modifiers, any missing requirements, and finally the lore line.
        /// </summary>
        public IObservable<Func<string>> Description => _upgrade.OnChangedAsObservable()
            .Localize(upgrade => new Func<string>(
                    () =>
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        // A locked upgrade previews its first level, while an unlocked one shows
                        // the effect for the levels it already has; for example, TimesUnlocked 2
                        // gives LocalizeEffect(2).
                        if (_upgrade.IsUnlocked)
                            stringBuilder.Append(_upgrade.Definition.LocalizeEffect(_upgrade.TimesUnlocked));
                        else
                            stringBuilder.Append(_upgrade.Definition.LocalizeEffect(1));

                        // The gain line appears only for a multi-level upgrade that is unlocked
                        // but not fully unlocked; with TimesUnlockable 3 and TimesUnlocked 1 it
                        // shows the effect at level 2.
                        if (_upgrade.IsUnlocked && HasUpgradeLevels && !_upgrade.IsFullyUnlocked)
                            stringBuilder.Append("\n\n" +
                                                 GainLocaKey.Format(new
                                                 {
                                                     Effect = _upgrade.Definition
                                                         .LocalizeEffect(_upgrade.TimesUnlocked + 1)
                                                 }));

                        // Costs are shown only while another level can still be bought, so a fully
                        // unlocked upgrade skips the whole cost block.
                        if (!upgrade.IsFullyUnlocked)
                        {
                            stringBuilder.Append("\n\n" +
                                                 upgrade.Costs
                                                     .Localize("0").ToWhite());

                            stringBuilder.AppendNewLineIfNotEmpty();

                            string localizedUpgradeCostsModifications = upgrade.CostsModifications.Localize(1);
                            if (!string.IsNullOrEmpty(localizedUpgradeCostsModifications))
                            {
                                stringBuilder.AppendLine(localizedUpgradeCostsModifications);
                            }

                            // The copper modifier line is shown only when the cost actually
                            // contains copper; a non-empty modifier text alone is not enough.
                            bool hasCopperAmount = upgrade.Costs.Amount(ResourceType.Copper) > 0;
                            string localizedUpgradeCopperCostsModifications =
                                upgrade.CopperCostModifications.Localize(1);
                            if (!string.IsNullOrEmpty(localizedUpgradeCopperCostsModifications) &&
                                hasCopperAmount)
                            {
                                stringBuilder.AppendLine(localizedUpgradeCopperCostsModifications);
                            }

                            string localizedResearchPointsCostsModifications =
                                upgrade.ResearchPointsCostModifications.Localize(1);
                            if (!string.IsNullOrEmpty(localizedResearchPointsCostsModifications))
                            {
                                stringBuilder.AppendLine(localizedResearchPointsCostsModifications);
                            }

                            // Category and tier modifiers are localized with the current unlock
                            // count. They are shown only when that count is above zero, even if
                            // their text is non-empty.
                            int unlockedCategoriesCount = upgrade.UnlockedCategoryCount;
                            string localizedUpgradeCostsPerUnlockedCategory =
                                upgrade.UpgradeCostsPerUnlockedCategoryModifications.Localize(unlockedCategoriesCount);
                            if (!string.IsNullOrEmpty(localizedUpgradeCostsPerUnlockedCategory) &&
                                unlockedCategoriesCount > 0)
                            {
                                stringBuilder.AppendLine(localizedUpgradeCostsPerUnlockedCategory);
                            }

                            int unlockedTiersCount = upgrade.UnlockedTierCount;
                            string localizedUpgradeCostsPerUnlockedTier =
                                upgrade.UpgradeCostsPerUnlockedTierModifications.Localize(unlockedTiersCount);
                            if (!string.IsNullOrEmpty(localizedUpgradeCostsPerUnlockedTier) &&
                                unlockedTiersCount > 0)
                            {
                                stringBuilder.AppendLine(localizedUpgradeCostsPerUnlockedTier);
                            }
                        }

                        // Requirements are listed only while the upgrade has never been unlocked,
                        // and only when its required upgrades or its tier are not yet fulfilled.
                        if (!upgrade.IsUnlocked)
                        {
                            if (!_upgrade.RequiresFulfilled || !_upgrade.TierFulfilled)
                            {
                                // Only the unmet side is filled: fulfilled required upgrades give
                                // an empty array and a fulfilled tier gives an empty string. Both
                                // are handed to the format as named values.
                                string[] requiresUpgrades = !_upgrade.RequiresFulfilled
                                    ? _upgrade.Definition.Requires
                                        .Select(type =>
                                            {
                                                return type.ToNameLocaKey().Localize().ToOrange();
                                            }
                                        )
                                        .ToArray()
                                    : Array.Empty<string>();

                                string requiresTier = !_upgrade.TierFulfilled
                                    ? _upgrade.Definition.Tier.ToNameLocaKey().Localize().ToOrange()
                                    : string.Empty;

                                stringBuilder.Append("\n\n" +
                                                     RequiresLocaKey.Format(new
                                                     {
                                                         RequiresUpgradeNames = requiresUpgrades,
                                                         RequiresTierName = requiresTier,
                                                         HasAnything = requiresUpgrades.Length > 0 &&
                                                                       !string.IsNullOrEmpty(requiresTier)
                                                     }));
                            }
                        }

                        stringBuilder.Append("\n\n" +
                                             upgrade.Definition.Type.ToLoreLocaKey().Localize().ToLore());

                        return stringBuilder.ToString();
                    }
                )
            );

        /// <summary>
        /// A definition that can be unlocked only once counts as having no levels, which hides the
        /// level counter in the tile.
        /// </summary>
        public bool HasUpgradeLevels => _upgrade.Definition.TimesUnlockable > 1;

        public string UpgradeLevelTotal => $"{_upgrade.Definition.TimesUnlockable}";
        public IObservable<string> UpgradeLevelCurrent => _upgrade.OnChangedAsObservable()
            .Select(upgrade => $"{upgrade.TimesUnlocked}");

        /// <summary>
        /// Each class stream pairs a fixed USS class name with a flag that is recomputed from the
        /// upgrade state on every change.
        /// </summary>
        public IObservable<Tuple<string, bool>> UnlockedClassName =>
            _upgrade.OnChangedAsObservable()
                .Select(upgrade => Tuple.Create("unlocked", upgrade.IsUnlocked));

        /// <summary>
        /// Locked means another level is still available but CanBeUnlocked is false; a fully
        /// unlocked upgrade is finished, never locked.
        /// </summary>
        public IObservable<Tuple<string, bool>> LockedClassName =>
            _upgrade.OnChangedAsObservable()
                .Select(upgrade => Tuple.Create("locked", !upgrade.IsFullyUnlocked &&
                                                          !upgrade.CanBeUnlocked));

        public IObservable<Tuple<string, bool>> FinishedClassName =>
            _upgrade.OnChangedAsObservable()
                .Select(upgrade => Tuple.Create("finished", upgrade.IsFullyUnlocked));

        /// <summary>
        /// The click sound and the intent run only when CanBeUnlocked is true, so clicks at any
        /// other time do nothing.
        /// </summary>
        public void Unlock()
        {
            if (_upgrade.CanBeUnlocked)
            {
                FabricEventManager.PostEvent(FabricEventName.Ui_Click);
                _unlockUpgradeIntent.Execute(_upgrade);
            }
        }
    }
}
