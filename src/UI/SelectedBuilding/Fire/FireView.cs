/*
 * Binds the fire section of a selected building: the radius label and tooltip, the current light
 * value with increment and decrement buttons, and the wood burning cost with its tooltip. The
 * section is shown only for buildings that emit light. For any other building the template root is
 * hidden and no bindings are made.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SelectedBuilding.Fire
{
    public class FireView : View<FireViewModel>
    {
        [Q("fire-radius")]
        private Label _fireRadiusLabel;

        [Q("light.value")]
        private Label _lightValue;

        [Q("light.decrement")]
        private Button _decrementButton;

        [Q("light.increment")]
        private Button _incrementButton;

        [Q("costs")]
        private Label _costsLabel;

        public override IDisposable Bind(FireViewModel viewModel)
        {
            // This check has to come first, because the view model's light properties cast the
            // building to the light-emitting type and would throw for other buildings.
            if (viewModel.HasLightEmitting)
            {
                TemplateRoot.style.display = DisplayStyle.Flex;

                //Radius
                _fireRadiusLabel.text = viewModel.FireRadiusLabel;
                _fireRadiusLabel.BindTooltip(viewModel.FireRadiusTooltip)
                    .AddTo(this);

                _lightValue.Bind(viewModel.Light)
                    .AddTo(this);
                // The enabled states are re-evaluated on every radius change, so both buttons
                // track the emitter's current CanDecrementRadius and CanIncrementRadius.
                _decrementButton.BindEnabled(viewModel.CanDecrementRadius)
                    .AddTo(this);
                _decrementButton.Bind(viewModel.Decrement)
                    .AddTo(this);
                _incrementButton.BindEnabled(viewModel.CanIncrementRadius)
                    .AddTo(this);
                _incrementButton.Bind(viewModel.Increment)
                    .AddTo(this);

                //Costs
                _costsLabel.Bind(viewModel.BurningCostInWood)
                    .AddTo(this);
                _costsLabel.BindTooltip(viewModel.BurningCostInWoodDescription)
                    .AddTo(this);
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }

            return this;
        }
    }
}
