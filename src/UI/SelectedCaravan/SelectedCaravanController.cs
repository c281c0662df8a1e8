/*
 * Drives the selected-caravan HUD from the caravan selection service. Initialize ties the HUD's
 * visibility to the selection: a non-null selection shows the HUD with an open sound, a null
 * selection hides it with a close sound, and hiding the HUD by any route clears the selection.
 * OnUiElementCreated rebinds the view on each non-null selection, choosing a trade or outpost view
 * model by the caravan's runtime type. The IsVisible checks mean a sound and a show or hide call
 * happen only when visibility actually changes.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SelectedCaravan
{
    public class SelectedCaravanController : UiElementController, IInitializable
    {
        [Inject] private ISelectedCaravanService _selectedCaravanService;
        [Inject] private ISelectedTradeRouteService _selectedTradeRouteService;
        [Inject] private ICameraRepositionService _cameraRepositionService;
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;
        [Inject] private IQuadrantService _quadrantService;
        [Inject] private IUIElementService _uiElementService;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.SelectedCaravanHud);
            
            _selectedCaravanService.OnSelectionChangedAsObservable().SmartObserveOnMainThread().Subscribe(tuple =>
                {
                    // Only the second item of the tuple, the newly selected caravan, decides what
                    // happens.
                    var (_, selected) = tuple;

                    if (selected is not null)
                    {
                        // Switching from one caravan to another while the HUD is open posts no
                        // sound and does not re-show it; the rebinding subscription in
                        // OnUiElementCreated updates the content.
                        if (!_uiElementService.IsVisible(UIElementId.SelectedCaravanHud))
                        {
                            FabricEventManager.PostEvent(FabricEventName.UiOpen);
                            
                            _uiElementService.ShowUiElement(UIElementId.SelectedCaravanHud);
                        }
                    }
                    else
                    {
                        if (_uiElementService.IsVisible(UIElementId.SelectedCaravanHud))
                        {
                            FabricEventManager.PostEvent(FabricEventName.UiClose);   
                            
                            _uiElementService.HideUiElement(UIElementId.SelectedCaravanHud);
                        }
                    }
                })
                .AddToScene();
            
            // Keeps the service in step with the HUD, so closing the window leaves no caravan
            // selected.
            _uiElementService.OnUIElementHiddenAsObservable().Where(id => id == UIElementId.SelectedCaravanHud)
                .Subscribe(_ => _selectedCaravanService.ClearSelection()).AddToScene();
        }
        
        protected override void OnUiElementCreated()
        {
            // Holds the binding of the current view model only; tying it to UIDocumentGameObject
            // disposes the last binding together with that object.
            var disposables = new CompositeDisposable();
            
            disposables.AddTo(UIDocumentGameObject);
            
            _selectedCaravanService.OnSelectionChangedAsObservable().SmartObserveOnMainThread()
                .Select(tuple => tuple.Item2)
                .Where(caravan => caravan is not null)
                .Subscribe(caravan =>
            {
                // Disposes the previous caravan's binding before binding the new one, so
                // observables of a deselected caravan stop writing into the shared view.
                disposables.Clear();

                // Trade caravans also get the trade route and quadrant services, outpost caravans
                // only selection and camera; any other caravan type throws inside the subscriber.
                SelectedCaravanViewModel viewModel = caravan switch
                {
                    TradeCaravan tradeCaravan => new SelectedTradeCaravanViewModel(tradeCaravan,
                        _selectedCaravanService, _selectedTradeRouteService, _cameraRepositionService, _quadrantService),
                    OutpostCaravan outpostCaravan => new SelectedOutpostCaravanViewModel(outpostCaravan,
                        _selectedCaravanService, _cameraRepositionService),
                    _ => throw new ArgumentOutOfRangeException(nameof(caravan), caravan, null)
                };

                Root.As<SelectedCaravanView>().Bind(viewModel).AddTo(disposables);
            }).AddTo(UIDocumentGameObject);
            
            // The lazily injected z-index controller is resolved only here, once the element
            // exists.
            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }
    }
}
