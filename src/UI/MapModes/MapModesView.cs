/*
 * Binds the map modes panel. The root's "closed" class tracks the collapsed state, and the toggler
 * button expands or collapses the panel. Every MapMode value gets its own MapModeView, bound to
 * the button named "map-mode-" followed by the kebab-case mode name.
 */
using System;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MapModes
{
	public class MapModesView : View<MapModesViewModel>
	{
		private VisualElement _root = null!;
		private Button         _togglerButton = null!;
		
		protected override void Initialize()
		{
			_root = TemplateRoot.Q("root");
			_togglerButton = TemplateRoot.Q<Button>("map-modes-toggler-button");
		}

		public override IDisposable Bind(MapModesViewModel viewModel)
		{
			_root.BindClass(viewModel.ClosedClassName)
			     .AddTo(this);
			     
			_togglerButton.Bind(viewModel.Toggle)
			              .AddTo(this);

			foreach (MapMode mapMode in Enums.GetValues<MapMode>())
			{
				TemplateRoot.Q<Button>($"map-mode-{mapMode.ToKebabCase()}")
				            .As<MapModeView>()
				            .Bind(viewModel.GetMapModeViewModel(mapMode))
				            .AddTo(this);
			}

			return this;
		}
	}
}
