/*
 * Binds a tolerance view model to a template holding a title, a scale element and buttons to lower
 * and raise tolerance; Initialize caches those elements and has to come before Bind. Clicks go to
 * the Zenject-injected tolerance intents, and the view model supplies the scale class, each
 * button's disabled class and the tooltips, with every subscription added to the view so disposing
 * it ends them.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Tribe.Tolerance
{
    public class ToleranceView : View<ToleranceViewModel>
    {
        [Inject]
        private ToleranceIncrementIntent _toleranceIncrementIntent;

        [Inject]
        private ToleranceDecrementIntent _toleranceDecrementIntent;

        private Label _titleLabel;
        private VisualElement _value;
        private Button _decrementButton;
        private Button _incrementButton;

        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("tolerance-title");
            _value = TemplateRoot.Q("tolerance-scale");
            _decrementButton = TemplateRoot.Q<Button>("decrement-tolerance-button");
            _incrementButton = TemplateRoot.Q<Button>("increment-tolerance-button");
        }

        public override IDisposable Bind(ToleranceViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _titleLabel.BindTooltip(viewModel.Description, false).AddTo(this);

            _value
                .BindClass(viewModel.ScaleClassName, value => value.StartsWith("scale-"))
                .AddTo(this);
            _value.BindTooltip(viewModel.Description, false).AddTo(this);

            // Both buttons share ChangeDescription as their tooltip, so it describes the cost of a
            // change in either direction.
            _decrementButton.BindClass(viewModel.CanBeDecrementedClassName).AddTo(this);
            _decrementButton.BindTooltip(viewModel.ChangeDescription, false).AddTo(this);
            _decrementButton.Bind(_toleranceDecrementIntent.Execute).AddTo(this);

            _incrementButton.BindClass(viewModel.CanBeIncrementedClassName).AddTo(this);
            _incrementButton.Bind(_toleranceIncrementIntent.Execute).AddTo(this);
            _incrementButton.BindTooltip(viewModel.ChangeDescription, false).AddTo(this);

            return this;
        }
    }
}
