/*
 * Binds the night horn button, which is the template root itself, to NightHornViewModel. The
 * active class follows the horn status, a click toggles the horn, and the tooltip is rebuilt from
 * the model's description.
 */
using System;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.MainControlBar.NightHorn
{
	public class NightHornView : View<NightHornViewModel>
	{

		private Button _nightHornButton;
		protected override void Initialize()
		{
			_nightHornButton = (Button) TemplateRoot;
		}

        public override IDisposable Bind(NightHornViewModel viewModel)
        {
            _nightHornButton.BindClass(viewModel.ActiveClass).AddTo(this);
            _nightHornButton.Bind(viewModel.Toggle).AddTo(this);
            _nightHornButton.BindTooltip(viewModel.Description).AddTo(this);

            return this;
        }
	}
}
