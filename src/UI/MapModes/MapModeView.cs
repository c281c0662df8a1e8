/*
 * Shows one map mode as a button. The template root is the button itself: its tooltip shows the
 * mode's name, a click toggles the mode, and its "active" class follows the mode's toggle state.
 */
using System;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MapModes
{
	public class MapModeView : View<MapModeViewModel>
	{
		private Button _button = null!;

		protected override void Initialize()
		{
			_button = (Button)TemplateRoot;
		}

		public override IDisposable Bind(MapModeViewModel viewModel)
		{
			_button.BindTooltip(viewModel.Name);

			_button.Bind(viewModel.Toggle)
			       .AddTo(this);

			_button.BindClass(viewModel.ClassName)
			       .AddTo(this);

			return this;
		}
	}
}
