/*
 * Wires the template's root button to a GlobalFireControlViewModel. A class toggle follows the
 * model's observable, a click calls its Toggle, and a tooltip shows its description. Each binding
 * is handed to this view, which Bind also returns.
 */
using System;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.MainControlBar.GlobalFireControl
{
	public class GlobalFireControlView : View<GlobalFireControlViewModel>
	{

		private Button _nightHornButton;
		protected override void Initialize()
		{
			// The template root itself must be a Button, or this cast throws.
			_nightHornButton = (Button) TemplateRoot;
		}

        public override IDisposable Bind(GlobalFireControlViewModel viewModel)
        {
            _nightHornButton.BindClass(viewModel.ActiveClass).AddTo(this);
            _nightHornButton.Bind(viewModel.Toggle).AddTo(this);
            _nightHornButton.BindTooltip(viewModel.Description).AddTo(this);

            return this;
        }
	}
}
