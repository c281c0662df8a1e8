/*
 * Binds one panel toggle button, which is the template root itself, to its model. It binds a
 * highlight class, the click action and a tooltip.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.UiElementButtons
{
    public class UiElementButtonView : View<UiElementButtonViewModel>
    {
        private Button _button;


        protected override void Initialize()
        {
            // The cast throws if the template root is not a Button.
            _button = (Button) TemplateRoot;
        }

        public override IDisposable Bind(UiElementButtonViewModel viewModel)
        {
            _button.BindClass(viewModel.HighlightClassName).AddTo(this);
            _button.Bind(viewModel.Toggle).AddTo(this);
            _button.BindTooltip(viewModel.Description);

            return this;
        }
    }
}
