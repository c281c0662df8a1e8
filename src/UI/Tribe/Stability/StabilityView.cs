/*
 * Binds a stability view model to its template: a title, a scale element, and decrement and
 * increment buttons. Initialize must run before Bind to cache the elements. The button click
 * handlers come from Zenject-injected intents, while the view model drives the scale class, the
 * disabled classes and the tooltips; all subscriptions are tied to the view's lifetime.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Tribe.Stability
{
    public class StabilityView : View<StabilityViewModel>
    {
        [Inject]
        private StabilityIncrementIntent _stabilityIncrementIntent;

        [Inject]
        private StabilityDecrementIntent _stabilityDecrementIntent;

        private Label _titleLabel;
        private VisualElement _value;
        private Button _decrementButton;
        private Button _incrementButton;

        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("stability-title");
            _value = TemplateRoot.Q("stability-scale");
            _decrementButton = TemplateRoot.Q<Button>("decrement-stability-button");
            _incrementButton = TemplateRoot.Q<Button>("increment-stability-button");
        }

        public override IDisposable Bind(StabilityViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _titleLabel.BindTooltip(viewModel.Description, false).AddTo(this);

            _value
                .BindClass(viewModel.ScaleClassName, value => value.StartsWith("scale-"))
                .AddTo(this);
            _value.BindTooltip(viewModel.Description, false).AddTo(this);

            // The disabled class only changes the look; a click still calls the intent, which
            // checks CanBeDecremented itself and does nothing when it is false.
            _decrementButton.BindClass(viewModel.CanBeDecrementedClassName).AddTo(this);
            _decrementButton.BindTooltip(viewModel.ChangeDescription, false).AddTo(this);
            _decrementButton.Bind(_stabilityDecrementIntent.Execute).AddTo(this);

            _incrementButton.BindClass(viewModel.CanBeIncrementedClassName).AddTo(this);
            _incrementButton.Bind(_stabilityIncrementIntent.Execute).AddTo(this);
            _incrementButton.BindTooltip(viewModel.ChangeDescription, false).AddTo(this);

            return this;
        }
    }
}
