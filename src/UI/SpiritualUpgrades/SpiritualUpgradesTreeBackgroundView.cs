/*
 * Binds a tree background element: the root gets one state class per stage plus a disabled class,
 * each toggled as the tree changes, with both subscriptions tied to this view.
 */
using System;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Game.Util.UiToolkit.Extensions;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
public class SpiritualUpgradesTreeBackgroundView : View<SpiritualUpgradesTreeBackgroundViewModel>
{
    protected override void Initialize()
    {
    }

    public override IDisposable Bind(SpiritualUpgradesTreeBackgroundViewModel viewModel)
    {
        TemplateRoot.BindClasses(viewModel.StateClasses)
            .AddTo(this);

        TemplateRoot.BindClass(viewModel.Disabled)
            .AddTo(this);

        return this;
    }
}
}
