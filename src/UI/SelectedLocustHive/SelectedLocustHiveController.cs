/*
 * Drives the selected-locust-hive HUD from the hive selection service, in the same two stages as
 * the caravan HUD. Initialize shows or hides the HUD as the selection becomes non-null or null,
 * and clears the selection whenever the HUD is hidden. Unlike the caravan HUD, picking another
 * hive while the HUD is already open posts a click sound. OnUiElementCreated creates a new view
 * model for each selected hive and binds it to the root view, disposing the previous binding
 * first.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Camera;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SelectedLocustHive
{
    public class SelectedLocustHiveController : UiElementController, IInitializable
    {
        [Inject] private Core.Models.Locust.Selection.ISelectedLocustHiveService _selectedLocustHiveService;
        [Inject] private ICameraRepositionService _cameraRepositionService;
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;
        [Inject] private IUIElementService _uiElementService;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.SelectedLocustHiveHud);
            
            _selectedLocustHiveService.OnSelectionChangedAsObservable().SmartObserveOnMainThread().Subscribe(tuple =>
                {
                    // The first tuple item is ignored; only the new selection matters.
                    var (_, selected) = tuple;

                    if (selected is not null)
                    {
                        if (!_uiElementService.IsVisible(UIElementId.SelectedLocustHiveHud))
                        {
                            FabricEventManager.PostEvent(FabricEventName.UiOpen);
                            
                            _uiElementService.ShowUiElement(UIElementId.SelectedLocustHiveHud);
                        }
                        else
                        {
                            // A selection change while the HUD is visible, for example through
                            // next or previous, gets a click sound instead of an open sound.
                            FabricEventManager.PostEvent(FabricEventName.UiClick);   
                        }
                    }
                    else
                    {
                        if (_uiElementService.IsVisible(UIElementId.SelectedLocustHiveHud))
                        {
                            FabricEventManager.PostEvent(FabricEventName.UiClose);   
                            
                            _uiElementService.HideUiElement(UIElementId.SelectedLocustHiveHud);
                        }
                    }
                })
                .AddToScene();
            
            // Hiding the HUD from anywhere clears the selection; the resulting null selection then
            // finds the HUD no longer visible and posts no close sound.
            _uiElementService.OnUIElementHiddenAsObservable().Where(id => id == UIElementId.SelectedLocustHiveHud)
                .Subscribe(_ => _selectedLocustHiveService.ClearSelection()).AddToScene();
        }
        
        protected override void OnUiElementCreated()
        {
            // Owns only the current hive's binding and dies with UIDocumentGameObject.
            var disposables = new CompositeDisposable();
            
            disposables.AddTo(UIDocumentGameObject);
            
            _selectedLocustHiveService.OnSelectionChangedAsObservable().SmartObserveOnMainThread()
                .Select(tuple => tuple.Item2)
                .Where(locustHive => locustHive is not null)
                .Subscribe(locustHive =>
            {
                // Without this Clear, the health subscriptions of every previously selected hive
                // would keep updating the same labels and bar.
                disposables.Clear();

                var viewModel = new SelectedLocustHiveViewModel(locustHive, _selectedLocustHiveService,
                    _cameraRepositionService);

                Root.As<SelectedLocustHiveView>().Bind(viewModel).AddTo(disposables);
            }).AddTo(UIDocumentGameObject);
            
            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }
    }
}
