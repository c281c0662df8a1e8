/*
 * Fills in one spiritual upgrade tree panel. Initialize looks up the title, the spiritual point
 * and relic counters and six upgrade slots by element name, once. Bind then wires each to the tree
 * view model: counters and background follow the tree's change stream, tooltips get text
 * functions, and the title is set once. Each slot is bound to an upgrade view model for its index,
 * and all subscriptions are tied to this view.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
public class SpiritualUpgradesTreeView : View<SpiritualUpgradesTreeViewModel>
{
    /// <summary>
    /// Keys 1 to 6 match both the element names spiritual-upgrade-1 to 6 and the indexes passed to
    /// GetSpiritualUpgradeViewModel.
    /// </summary>
    private readonly IDictionary<int, VisualElement> _upgrades = new Dictionary<int, VisualElement>();

    private VisualElement _spiritualPoints;

    private Label _spiritualPointsCurrentLabel;
    private Label _spiritualPointsGoalLabel;

    private VisualElement _iconAndTitle;
    private Label _treeTitleLabel;

    private VisualElement _relics;

    private Label _relicCurrentLabel;
    private Label _relicGoalLabel;

    protected override void Initialize()
    {
        _iconAndTitle = TemplateRoot.Q("icon-and-title");
        _treeTitleLabel = TemplateRoot.Q<Label>("tree-title");

        _spiritualPoints = TemplateRoot.Q("spiritual-points-counter");
        _spiritualPointsCurrentLabel = _spiritualPoints.Q<Label>("current");
        _spiritualPointsGoalLabel = _spiritualPoints.Q<Label>("goal");

        // Six slots, matching the six state classes the background view model toggles.
        for (var i = 1; i <= 6; i++)
        {
            _upgrades.Add(i, TemplateRoot.Q($"spiritual-upgrade-{i}"));
        }

        _relics = TemplateRoot.Q("relic-counter");
        _relicCurrentLabel = _relics.Q<Label>("current");
        _relicGoalLabel = _relics.Q<Label>("goal");
    }

    public override IDisposable Bind(SpiritualUpgradesTreeViewModel viewModel)
    {
        // The template root also hosts the background view, so the state and disabled classes land
        // on the whole panel.
        TemplateRoot.As<SpiritualUpgradesTreeBackgroundView>()
            .Bind(viewModel.TreeBackgroundViewModel)
            .AddTo(this);

        _iconAndTitle.BindTooltip(viewModel.Description);

        // A plain assignment, so the title stays as it was localized at bind time.
        _treeTitleLabel.text = viewModel.Title;

        _spiritualPoints.BindTooltip(viewModel.SpiritualPointsDescription);
        
        _spiritualPointsCurrentLabel.Bind(viewModel.SpiritualPointsCurrent)
            .AddTo(this);
        _spiritualPointsGoalLabel.Bind(viewModel.SpiritualPointsGoal)
            .AddTo(this);
        
        _relicCurrentLabel.Bind(viewModel.RelicsCurrent)
            .AddTo(this);
        _relicGoalLabel.Bind(viewModel.RelicsGoal)
            .AddTo(this);

        // Each slot gets its own upgrade view model built from the same tree and the slot's index.
        foreach (var (index, element) in _upgrades)
        {
            var upgradeViewModel = viewModel.GetSpiritualUpgradeViewModel(index);
            element.As<SpiritualUpgradeView>()
                .Bind(upgradeViewModel)
                .AddTo(this);
        }

        return this;
    }
}
}
