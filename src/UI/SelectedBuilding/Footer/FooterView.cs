/*
 * Binds the selected building's footer to its view model. Initialize looks up the destroy button
 * and its label once. Bind then either wires the button's enabled state, click action and tooltip
 * to the view model, or hides the button. The whole footer is hidden when the building is not
 * destroyable. Each subscription is registered on the view with AddTo, and Bind returns the view
 * itself as the disposable.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.Footer
{
    public class FooterView : View<FooterViewModel>
    {
        private Button _destroyButton;
        private Label _destroyLabel;

        protected override void Initialize()
        {
            _destroyButton = TemplateRoot.Q<Button>("button-pillage");
            _destroyLabel = TemplateRoot.Q<Label>("pillage-label");
        }

        public override IDisposable Bind(FooterViewModel viewModel)
        {
            if (viewModel.IsDestroyable)
            {
                _destroyButton.SetDisplay(true);
                _destroyButton.BindEnabled(viewModel.CanBeDestroyed).AddTo(this);
                _destroyButton.Bind(viewModel.Destroy).AddTo(this);
                _destroyButton.BindTooltip(viewModel.DestroyDescription).AddTo(this);

                _destroyLabel.text = viewModel.DestroyName;
            }
            else
            {
                _destroyButton.SetDisplay(false);
            }

            // Hiding the root as well means a non-destroyable building shows no footer at all,
            // rather than an empty strip.
            TemplateRoot.SetDisplay(viewModel.IsDestroyable);

            return this;
        }
    }
}
