using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.SpiritualUpgrades.Tree
{
    public interface ISpiritualUpgradeTree
    {
        SpiritualUpgradeTreeType TreeType { get; }

        bool Enabled { get; }

        IReadOnlyList<ISpiritualUpgrade> ChosenUpgrades { get; }

        /// <summary>
        /// The two upgrades of the next step; none once only the final one is left.
        /// </summary>
        Optional<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>> Options { get; }

        ISpiritualUpgrade FinalOption { get; }

        IEnumerable<SpiritualUpgradeType> AllUpgradesIncludingFinal { get; }

        float SpiritualPointsCurrent { get; }

        /// <summary>
        /// The spiritual points the next upgrade asks for; 0 without a next upgrade.
        /// </summary>
        int SpiritualPointsGoal { get; }

        float RelicsCurrent { get; }

        /// <summary>
        /// The relics the next upgrade asks for; 0 without a next upgrade.
        /// </summary>
        int RelicsGoal { get; }

        bool NextUpgradeIsFinal { get; }

        bool NextUpgradeCanBeUnlocked { get; }

        /// <summary>
        /// Whether every upgrade of the tree is chosen: the next ones are yet to come.
        /// </summary>
        bool NextUpgradeIsComingSoon { get; }

        ISpiritualUpgrade GetUpgrade(SpiritualUpgradeType type);

        bool IsUnlocked(SpiritualUpgradeType type);

        /// <summary>
        /// Offers the player the next choice, once it can be unlocked.
        /// </summary>
        void ChooseNextUpgrade();

        void FirstOptionChosen();

        void SecondOptionChosen();

        void FinalChosen();

        /// <summary>
        /// Unlocks the upgrade outside of the tree's steps (a cheat).
        /// </summary>
        void ForceUnlock(SpiritualUpgradeType type);

        /// <summary>
        /// Now, then on each change.
        /// </summary>
        IObservable<ISpiritualUpgradeTree> OnChangedAsObservable();

        IObservable<Unit> OnChooseNextUpgradeAsObservable();

        IObservable<SpiritualUpgradeType> OnSpiritualUpgradeChosenAsObservable();
    }

    /// <summary>
    /// A tree of spiritual upgrades: when its spiritual points and relics reach the next step's goals, the player
    /// chooses one of two upgrades (the points of the goal are spent), and at last the final one.
    /// </summary>
    public class SpiritualUpgradeTree : ISpiritualUpgradeTree
    {
        private readonly SpiritualUpgradesTree _definition;
        private readonly Func<float> _relics;
        private readonly List<ISpiritualUpgrade> _chosenUpgrades = new();
        private readonly HashSet<SpiritualUpgradeType> _forceUnlocked = new();
        private readonly Subject<ISpiritualUpgradeTree> _changed = new();
        private readonly Subject<Unit> _chooseNextUpgrade = new();
        private readonly Subject<SpiritualUpgradeType> _upgradeChosen = new();

        /// <param name="relics">The relics the tribe holds.</param>
        public SpiritualUpgradeTree(SpiritualUpgradesTree definition, Func<float> relics)
        {
            _definition = definition;
            _relics = relics;
            FinalOption = GetUpgrade(definition.FinalOption);
        }

        public SpiritualUpgradeTreeType TreeType => _definition.TreeType;

        public bool Enabled => _definition.Enabled;

        public IReadOnlyList<ISpiritualUpgrade> ChosenUpgrades => _chosenUpgrades;

        private SpiritualUpgradesTreeStep NextStep =>
            _chosenUpgrades.Count < _definition.Steps.Count ? _definition.Steps[_chosenUpgrades.Count] : null;

        public Optional<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>> Options => NextStep == null
            ? Optional.Empty<Tuple<ISpiritualUpgrade, ISpiritualUpgrade>>()
            : Optional.Of(Tuple.Create(GetUpgrade(NextStep.FirstOption), GetUpgrade(NextStep.SecondOption)));

        public ISpiritualUpgrade FinalOption { get; }

        public IEnumerable<SpiritualUpgradeType> AllUpgradesIncludingFinal => _definition.Steps
            .SelectMany(step => new[] { step.FirstOption, step.SecondOption })
            .Append(_definition.FinalOption);

        public float SpiritualPointsCurrent { get; private set; }

        public int SpiritualPointsGoal => NextStep?.SpiritualPointsGoal ?? (NextUpgradeIsFinal ? _definition.FinalSpiritualPointsGoal : 0);

        public float RelicsCurrent => _relics();

        public int RelicsGoal => NextStep?.RelicsGoal ?? (NextUpgradeIsFinal ? _definition.FinalRelicsGoal : 0);

        public bool NextUpgradeIsFinal => _chosenUpgrades.Count == _definition.Steps.Count;

        public bool NextUpgradeIsComingSoon => _chosenUpgrades.Count > _definition.Steps.Count;

        public bool NextUpgradeCanBeUnlocked => Enabled && !NextUpgradeIsComingSoon &&
                                                SpiritualPointsCurrent >= SpiritualPointsGoal &&
                                                (RelicsGoal == 0 || RelicsCurrent >= RelicsGoal);

        public ISpiritualUpgrade GetUpgrade(SpiritualUpgradeType type)
        {
            return new SpiritualUpgrade(new SpiritualUpgradeDefinition(type, _definition.GetEffect(type)));
        }

        public bool IsUnlocked(SpiritualUpgradeType type)
        {
            return _forceUnlocked.Contains(type) || _chosenUpgrades.Any(upgrade => upgrade.Definition.Type == type);
        }

        public void IncrementProgress(int amount)
        {
            SpiritualPointsCurrent += amount;
            _changed.OnNext(this);
        }

        /// <summary>
        /// Takes over the points and the chosen upgrades of a saved run, which are told as chosen again.
        /// </summary>
        public void Restore(float spiritualPoints, IEnumerable<SpiritualUpgradeType> chosenUpgrades)
        {
            SpiritualPointsCurrent = spiritualPoints;
            _chosenUpgrades.Clear();
            _chosenUpgrades.AddRange(chosenUpgrades.Select(GetUpgrade));
            _chosenUpgrades.ForEach(upgrade => _upgradeChosen.OnNext(upgrade.Definition.Type));
            _changed.OnNext(this);
        }

        public void ChooseNextUpgrade()
        {
            if (NextUpgradeCanBeUnlocked)
            {
                _chooseNextUpgrade.OnNext(Unit.Default);
            }
        }

        public void FirstOptionChosen()
        {
            Options.IfPresentOrElse(options => Choose(options.Item1), () => { });
        }

        public void SecondOptionChosen()
        {
            Options.IfPresentOrElse(options => Choose(options.Item2), () => { });
        }

        public void FinalChosen()
        {
            if (NextUpgradeIsFinal)
            {
                Choose(FinalOption);
            }
        }

        public void ForceUnlock(SpiritualUpgradeType type)
        {
            _forceUnlocked.Add(type);
            _upgradeChosen.OnNext(type);
            _changed.OnNext(this);
        }

        public IObservable<ISpiritualUpgradeTree> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        public IObservable<Unit> OnChooseNextUpgradeAsObservable()
        {
            return _chooseNextUpgrade;
        }

        public IObservable<SpiritualUpgradeType> OnSpiritualUpgradeChosenAsObservable()
        {
            return _upgradeChosen;
        }

        private void Choose(ISpiritualUpgrade upgrade)
        {
            if (!NextUpgradeCanBeUnlocked)
            {
                return;
            }

            SpiritualPointsCurrent -= SpiritualPointsGoal;
            _chosenUpgrades.Add(upgrade);
            _upgradeChosen.OnNext(upgrade.Definition.Type);
            _changed.OnNext(this);
        }
    }
}
