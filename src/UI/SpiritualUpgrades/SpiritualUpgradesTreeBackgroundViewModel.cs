/*
 * Turns a tree's change notifications into class name and on/off pairs for the tree background
 * element.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using UniRx;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
public class SpiritualUpgradesTreeBackgroundViewModel
{
    private readonly ISpiritualUpgradeTree _tree;

    public SpiritualUpgradesTreeBackgroundViewModel(ISpiritualUpgradeTree tree)
    {
        _tree = tree;
    }

    /// <summary>
    /// Each access builds a new chain over the tree's change stream.
    /// </summary>
    public IObservable<IEnumerable<Tuple<string, bool>>> StateClasses =>
        _tree.OnChangedAsObservable()
            .Select(GetStateClasses);

    public IObservable<Tuple<string, bool>> Disabled =>
        _tree.OnChangedAsObservable()
            .Select(tree => Tuple.Create("disabled", !tree.Enabled));

    private static IEnumerable<Tuple<string, bool>> GetStateClasses(ISpiritualUpgradeTree tree)
    {
        // The count of chosen upgrades picks the active state: with 2 chosen only state-2 is on,
        // while with 0 or more than 6 chosen none of the six is.
        var activeIndex = tree.ChosenUpgrades.Count;
        for (var i = 1; i <= 6; i++)
        {
            yield return Tuple.Create($"state-{i}", i == activeIndex);
        }
    }
}
}
