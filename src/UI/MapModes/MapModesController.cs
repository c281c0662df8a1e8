/*
 * Creates the map modes panel when Zenject initializes this controller. Once the UI element
 * exists, the expand/collapse sub-controller is initialized before the view model that reads its
 * Expanded state is created. The view is then bound for the lifetime of the UI document's game
 * object, and the root is placed behind the heads-up display.
 */
using UniRx;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.MapModes
{
	public class MapModesController : Controller, IInitializable
	{
		[Inject] private IMapModeService                    _mapModeService             = null!;
		[Inject] private ExpandCollapseSubController        _expandCollapseSubController = null!;
		[Inject] private ILazyInject<IUIZIndexController> _uiZIndexController  = null!;

		public void Initialize()
		{
			CreateUiElementInstance();
		}

		protected override void OnUiElementCreated()
		{
			_expandCollapseSubController.Initialize(null);

			Root.As<MapModesView>()
			    .Bind(new MapModesViewModel(_mapModeService, _expandCollapseSubController))
			    .AddTo(UIDocumentGameObject);

			_uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
		}
	}
}
