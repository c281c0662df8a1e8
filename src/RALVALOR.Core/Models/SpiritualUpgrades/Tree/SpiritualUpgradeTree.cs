using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.SpiritualUpgrades.Tree
{
    public interface ISpiritualUpgradeTree
    {
        SpiritualUpgradeTreeType TreeType { get; }
        IReadOnlyList<ISpiritualUpgrade> ChosenUpgrades { get; }
        Optional<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>> Options { get; }
        ISpiritualUpgrade FinalOption { get; }
        bool NextUpgradeIsFinal { get; }
        void FirstOptionChosen();
        void SecondOptionChosen();
        void FinalChosen();
        IObservable<Unit> OnChooseNextUpgradeAsObservable();
    }

    /// <summary>
    /// A tree of spiritual upgrades: step by step the player chooses one of two upgrades, and at last the final one.
    /// </summary>
    public class SpiritualUpgradeTree : ISpiritualUpgradeTree
    {
        private readonly IReadOnlyList<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>> _optionPairs;
        private readonly List<ISpiritualUpgrade> _chosenUpgrades = new();
        private readonly Subject<Unit> _onChooseNextUpgrade = new();

        public SpiritualUpgradeTree(SpiritualUpgradeTreeType treeType, IReadOnlyList<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>> optionPairs, ISpiritualUpgrade finalOption)
        {
            TreeType = treeType;
            _optionPairs = optionPairs;
            FinalOption = finalOption;
        }

        public SpiritualUpgradeTreeType TreeType { get; }

        public IReadOnlyList<ISpiritualUpgrade> ChosenUpgrades => _chosenUpgrades;

        public Optional<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>> Options => _chosenUpgrades.Count < _optionPairs.Count
            ? Optional.Of(_optionPairs[_chosenUpgrades.Count])
            : Optional.Empty<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>>();

        public ISpiritualUpgrade FinalOption { get; }

        public bool NextUpgradeIsFinal => _chosenUpgrades.Count == _optionPairs.Count;

        public void FirstOptionChosen()
        {
            Options.IfPresentOrElse(options => _chosenUpgrades.Add(options.Item1), () => { });
        }

        public void SecondOptionChosen()
        {
            Options.IfPresentOrElse(options => _chosenUpgrades.Add(options.Item2), () => { });
        }

        public void FinalChosen()
        {
            if (NextUpgradeIsFinal)
            {
                _chosenUpgrades.Add(FinalOption);
            }
        }

        /// <summary>
        /// Offers the player the next choice.
        /// </summary>
        public void ChooseNextUpgrade()
        {
            _onChooseNextUpgrade.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnChooseNextUpgradeAsObservable()
        {
            return _onChooseNextUpgrade;
        }
    }
}
