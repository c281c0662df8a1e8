/*
 * Exposes one tier's display data and its unlock action. Fixed values such as the label, icon
 * class and button caption are computed on access. The state classes, label visibility and tooltip
 * follow the tier's change stream, and unlocking goes through UnlockTierIntent.
 */
using System;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradesTierViewModel
    {
        private static readonly LocaKey UnlockButtonLocaKey =
            new(TableReferenceId.UI, "tiers.UnlockButton.name");

        private readonly ITier _tier;
        private readonly UnlockTierIntent _unlockTierIntent;

        public BuildingUpgradesTierViewModel(ITier tier, UnlockTierIntent unlockTierIntent)
        {
            _tier = tier;
            _unlockTierIntent = unlockTierIntent;
        }

        public string TierLabel => _tier.Id.ToNameLocaKey().Localize();
        public string IconClassName => _tier.Id.ToKebabCase(true);
        public IObservable<Tuple<string, bool>> UnlockedClassName =>
            _tier.OnChangedAsObservable()
                .Select(tier => Tuple.Create("unlocked", tier.IsUnlocked));

        public IObservable<Tuple<string, bool>> LockedClassName =>
            _tier.OnChangedAsObservable()
                .Select(tier => Tuple.Create("locked", !tier.CanBeUnlocked));

        public string UnlockButtonName => UnlockButtonLocaKey.Localize();

        /// <summary>
        /// The unlock label shows only for a tier that is still locked but can be unlocked now; an
        /// unlocked tier hides it.
        /// </summary>
        public IObservable<bool> ShowUnlockLabel =>
            _tier.OnChangedAsObservable()
                .Select(tier => !tier.IsUnlocked && tier.CanBeUnlocked);

        /// <summary>
        /// Once the tier is unlocked the tooltip text is empty; before that it lists the unlock
        /// costs.
        /// </summary>
        public IObservable<Func<string>> Description =>
            _tier.OnChangedAsObservable()
                .Select(tier => new Func<string>(
                    () =>
                        tier.IsUnlocked
                            ? string.Empty
                            : tier.CostsToUnlock.Localize("0").ToWhite()
                ));


        public void Unlock()
        {
            // Both checks guard the click sound and the intent, so clicking an unlocked tier, or
            // one that cannot be unlocked, has no effect.
            if (!_tier.IsUnlocked && _tier.CanBeUnlocked)
            {
                FabricEventManager.PostEvent(FabricEventName.Ui_Click);
                _unlockTierIntent.Execute(_tier);
            }
        }
    }
}
