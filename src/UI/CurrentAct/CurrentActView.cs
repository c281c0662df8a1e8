/*
 * Binds the act window's layout to its view model. The background class, title and description
 * follow the current act. The perk and unlock sections each get a title and a list built from
 * per-item views, and each section is hidden when the act has no items for it. Every subscription
 * is added to the view, which Bind returns as the disposable.
 */
using System;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.CurrentAct
{
    public class CurrentActView : View<CurrentActViewModel>
    {
        [Q("act-background-image")] private VisualElement _backgroundImage;
        [Q("title")] private Label _titleLabel;
        [Q("description")] private Label _descriptionLabel;

        [Q("perks-container")] private VisualElement _perksContainer;
        [Q("perks")] private VisualElement _perks;
        [Q("perks-title")] private Label _perksTitle;

        [Q("unlocks-container")] private VisualElement _unlocksContainer;
        [Q("unlocks")] private VisualElement _unlocks;
        [Q("unlocks-title")] private Label _unlocksTitle;

        public override IDisposable Bind(CurrentActViewModel viewModel)
        {
            // The predicate accepts class names that start with act- other than
            // act-background-image, the element's own name, so that name is never matched as an
            // act class.
            _backgroundImage.BindClass(viewModel.BackgroundClassName, name => name.StartsWith("act-") && !name.Equals("act-background-image")).AddTo(this);
            
            _titleLabel.Bind(viewModel.Title).AddTo(this);
            _descriptionLabel.Bind(viewModel.Description).AddTo(this);

            _perksContainer.BindDisplay(viewModel.AnyPerks).AddTo(this);
            // Section titles are set once at bind time rather than bound to an observable.
            _perksTitle.text = viewModel.PerksTitle;
            // Each emitted list is rendered with one PerkIconWithNameView per item. The view
            // model's PerkIconViewModel sequence fits the IPerkIconViewModel parameter through
            // covariance.
            _perks.Bind<IPerkIconViewModel>(viewModel.Perks, () => new PerkIconWithNameView()).AddTo(this);
        
            _unlocksContainer.BindDisplay(viewModel.AnyUnlocks).AddTo(this);
            _unlocksTitle.text = viewModel.UnlocksTitle;
            _unlocks.Bind(viewModel.BuildingUnlocks, () => new BuildingUnlockView()).AddTo(this);
            
            return this;
        }
    }
}
