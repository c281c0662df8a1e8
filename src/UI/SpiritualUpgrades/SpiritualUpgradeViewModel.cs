/*
 * Derives the state of one numbered slot in an upgrade tree from how many upgrades have been
 * chosen. It re-evaluates the label text, tooltip, state classes and icon class each time the tree
 * reports a change. The slot index is 1-based: slot n counts as unlocked once n upgrades are
 * chosen, and it is the next slot to pick when exactly n-1 are chosen.
 */
using System;
using System.Collections.Generic;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
    public class SpiritualUpgradeViewModel
    {
        private static readonly LocaKey ComingSoonLocaKey = new LocaKey(TableReferenceId.UI, "comingSoon");
        private static readonly LocaKey PickNewUpgradeLocaKey = new LocaKey(TableReferenceId.UI, "pickNewUpgrade");

        private readonly ISpiritualUpgradeTree _tree;
        private readonly int _index;

        public SpiritualUpgradeViewModel(ISpiritualUpgradeTree tree, int index)
        {
            _tree = tree;
            _index = index;
        }

        /// <summary>
        /// Coming soon takes priority over pickable; a slot that is neither, including an already
        /// unlocked slot, gets an empty label.
        /// </summary>
        public IObservable<string> UnlockText => _tree.OnChangedAsObservable().Select(_ =>
        {
            if (ComingSoon)
            {
                return ComingSoonLocaKey.Localize().ToAllcaps();
            }

            return CanBeUnlocked ? PickNewUpgradeLocaKey.Localize().ToAllcaps() : string.Empty;
        });

        /// <summary>
        /// A function is emitted rather than a string, so the tooltip text is built and localized
        /// only when the function is invoked.
        /// </summary>
        public IObservable<Func<string>> UpgradeDescription => _tree.OnChangedAsObservable().Select(_ => {
            if (!Unlocked)
            {
                return new Func<string>(() => string.Empty);
            }
            
            return new Func<string>(() =>
                ChosenUpgrade.Definition.Type.ToNameLocaKey().Localize().ToWhite() + "\n\n" +
                ChosenUpgrade.Definition.LocalizedEffect() + "\n\n" +
                ChosenUpgrade.Definition.Type.ToLoreLocaKey().Localize().ToLore()
            );
        });
        
        public IObservable<IEnumerable<Tuple<string, bool>>> UpgradeClassNames =>
            _tree.OnChangedAsObservable().Select(GetUpgradeClassNames);

        public IObservable<Tuple<string, bool>> UpgradeIconClassName =>
            _tree.OnChangedAsObservable().Select(_ =>
                Unlocked
                    ? Tuple.Create(ChosenUpgrade.Definition.Type.ToUssClassName(), true)
                    : Tuple.Create("", false)
            );

        /// <summary>
        /// Clicks on any slot other than the next pickable one are ignored, so only slot
        /// ChosenUpgrades.Count + 1 can advance the tree.
        /// </summary>
        public void ChooseUpgrade()
        {
            if (CanBeUnlocked)
            {
                FabricEventManager.PostEvent(FabricEventName.AudioFunctionInvoked, EventAction.PlayAudio);
                _tree.ChooseNextUpgrade();
            }
        }
        
        private IEnumerable<Tuple<string, bool>> GetUpgradeClassNames(ISpiritualUpgradeTree tree) {
            yield return Tuple.Create("can-be-unlocked", CanBeUnlocked);
            yield return Tuple.Create("unlocked", Unlocked);
            yield return Tuple.Create("coming-soon", ComingSoon);
        }
        
        /// <summary>
        /// Example: with index 3, the slot counts as unlocked at 3 or more chosen upgrades; at
        /// exactly 2 chosen, slot 3 is the candidate for CanBeUnlocked or ComingSoon.
        /// </summary>
        private bool Unlocked => _tree.ChosenUpgrades.Count >= _index;

        private bool CanBeUnlocked => _tree.ChosenUpgrades.Count == _index - 1 && _tree.NextUpgradeCanBeUnlocked;
        
        private bool ComingSoon => _tree.ChosenUpgrades.Count == _index - 1 && _tree.NextUpgradeIsComingSoon;
        
        private ISpiritualUpgrade ChosenUpgrade => _tree.ChosenUpgrades[_index - 1];
    }
}
