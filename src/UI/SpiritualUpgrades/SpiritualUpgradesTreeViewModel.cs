/*
 * Presents one spiritual upgrade tree as display values. It supplies a localized title, tooltip
 * text functions, and string streams for current and goal spiritual points and relics that re-emit
 * on every tree change. It also creates upgrade view models per slot and the background view
 * model, all wrapping the same tree.
 */
using System;
using RALVALOR.Core.Util;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
public class SpiritualUpgradesTreeViewModel
{
    private readonly ISpiritualUpgradeTree _tree;

    public SpiritualUpgradesTreeViewModel(ISpiritualUpgradeTree tree)
    {
        _tree = tree;
    }

    public string Title =>
        _tree.TreeType.ToNameLocaKey()
            .Localize();

    /// <summary>
    /// A function, so the localized text is produced when the tooltip asks for it, not when the
    /// view is bound.
    /// </summary>
    public Func<string> Description =>
        () =>
            _tree.TreeType.ToDescriptionLocaKey()
                .Localize();

    /// <summary>
    /// Tooltip text: the tree's resource name in white, a line break, then that resource's
    /// description.
    /// </summary>
    public Func<string> SpiritualPointsDescription =>
        () =>
            _tree.TreeType.ToResourceType().ToNameLocaKey().Localize().ToWhite() + "\n" +
            _tree.TreeType.ToResourceType().ToDescriptionLocaKey().Localize();

    /// <summary>
    /// Floored before display, so 12.7 points show as "12".
    /// </summary>
    public IObservable<string> SpiritualPointsCurrent =>
        _tree.OnChangedAsObservable()
            .Select(tree => tree.SpiritualPointsCurrent)
            .Select(Mathf.FloorToInt)
            .Select(value => $"{value}");

    /// <summary>
    /// A goal of zero or less shows "-" instead of a number.
    /// </summary>
    public IObservable<string> SpiritualPointsGoal =>
        _tree.OnChangedAsObservable()
            .Select(tree => tree.SpiritualPointsGoal > 0
                ? $"{tree.SpiritualPointsGoal}"
                : "-");

    public IObservable<string> RelicsCurrent =>
        _tree.OnChangedAsObservable()
            .Select(tree => tree.RelicsCurrent)
            .Select(Mathf.FloorToInt)
            .Select(value => $"{value}");

    public IObservable<string> RelicsGoal =>
        _tree.OnChangedAsObservable()
            .Select(tree => tree.RelicsGoal > 0
                ? $"{tree.RelicsGoal}"
                : "-");

    public SpiritualUpgradeViewModel GetSpiritualUpgradeViewModel(int index)
    {
        return new SpiritualUpgradeViewModel(_tree, index);
    }

    /// <summary>
    /// Each access creates a new background view model over the same tree.
    /// </summary>
    public SpiritualUpgradesTreeBackgroundViewModel TreeBackgroundViewModel =>
        new SpiritualUpgradesTreeBackgroundViewModel(_tree);
}
}
