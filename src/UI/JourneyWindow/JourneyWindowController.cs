/*
 * Controls the journey window as a modal that forces a JourneyModal pause. Once the UI element is
 * created, it listens for journey selections. Each non-null selection drops the previous bindings,
 * initializes the explorer selection sub-controller for that journey, and binds a fresh
 * JourneyViewModel to the root JourneyView. The speed and time bars are disabled while the window
 * instance exists and are re-enabled when it is destroyed.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Game.UI.JourneyWindow.Explorers;
using RALVALOR.Game.UI.SpeedControlBar;
using RALVALOR.Game.UI.TimeBar;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.JourneyWindow
{
    public class JourneyWindowController : UiElementController, IInitializable
    {
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;
        [Inject] private ISelectedJourneyService _selectedJourneyService;
        [Inject] private IAgentService _agentService;
        [Inject] private IPerkService _perkService;
        [Inject] private ExplorerSelectionSubController _explorerSelectionSubController;
        [Inject] private IUIElementService _uiElementService;
        [Inject] private SpeedControlBarController _speedControlBarController;
        [Inject] private TimeBarController _timeBarController;
        
        public void Initialize() => 
            SetupWindowShowHideEvents(UIElementId.JourneyWindow);

        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.JourneyModal;

        protected override void OnUiElementCreated()
        {
            // Tied to the UI document object's lifetime, and cleared on each selection so that
            // only the latest journey's bindings stay alive.
            var disposables = new CompositeDisposable().AddTo(UIDocumentGameObject);
            
            _selectedJourneyService.OnJourneySelectedAsObservable()
                .SmartObserveOnMainThread()
                .Where(journey => journey != null)
                .Subscribe(journey =>
                {
                    disposables.Clear();
                    
                    // Initialized before the view model is built, because the view model and its
                    // explorer slots receive this same sub-controller.
                    _explorerSelectionSubController.Initialize(journey);
                    
                    Root.As<JourneyView>().Bind(new JourneyViewModel(
                        _agentService,
                        _perkService,
                        journey,
                        _explorerSelectionSubController, 
                        _uiElementService
                    )).AddTo(disposables);

                    journey.OnChangedAsObservable().Subscribe(_ =>
                    {
                        // The window can't be toggled closed while the journey still needs a
                        // choice to be made.
                        SetUiElementCanBeToggled(UIElementId.JourneyWindow, !journey.ChoiceMustBeMade);
                    }).AddTo(disposables);
                })
                .AddTo(UIDocumentGameObject);
            
            _uiZIndexController.Value.PlaceBehindTimeAndSpeed(Root);
            
            _speedControlBarController.Root.SetEnabled(false);
            _timeBarController.Root.SetEnabled(false);
        }
        
        protected override void DestroyUiElementInstance()
        {
            base.DestroyUiElementInstance();
            
            _speedControlBarController.Root.SetEnabled(true);
            _timeBarController.Root.SetEnabled(true);
        }
    }
}
