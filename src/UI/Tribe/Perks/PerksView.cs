/*
 * Fills two columns with perk icons. Each column is bound to one of the view model's icon streams,
 * which creates a PerkIconView for each entry, and both subscriptions are released with this view.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Tribe.Perks
{
    public class PerksView : View<PerksViewModel>
    {
        private VisualElement _left;
        private VisualElement _right;

        protected override void Initialize()
        {
            _left = TemplateRoot.Q("perks-left");
            _right = TemplateRoot.Q("perks-right");
        }

        public override IDisposable Bind(PerksViewModel viewModel)
        {
            _left.Bind(viewModel.PerksLeft, () => new Icons.Perks.PerkIconView()).AddTo(this);
            _right.Bind(viewModel.PerksRight, () => new Icons.Perks.PerkIconView()).AddTo(this);
            return this;
        }
    }
}
