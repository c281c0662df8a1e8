/*
 * Controls the debug window: Initialize registers show and hide handling for the DebugWindow UI
 * id. Each time the window's UI element is created, its view is bound to a new view model that
 * receives the tick, position, UI, save game, world save, cheat and run services injected here.
 * The binding lives as long as the UI document's GameObject, and the window is then placed behind
 * the heads-up display.
 */
using RALVALOR.Game.Util.UiToolkit.Extensions;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Run;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Cheats;
using RALVALOR.Game.UI.CurrentAct;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.UI.DebugWindow
{
    public class DebugWindowController : UiElementController, IInitializable
    {
        [Inject] private ITickService _tickService;
        [Inject] private IPositionService _positionService;
        [Inject] private IUIService _uiService;
        [Inject] private ISaveGameService _saveGameService;
        [Inject] private ISaveGameStorage _saveGameStorage;
        [Inject] private IWorldSaveGameService _worldSaveGameService;
        [Inject] private CheatSaveGames _cheatSaveGames;
        /// <summary>
        /// Read through Value only when the element is created, not at injection.
        /// </summary>
        [Inject] private ILazyInject<IUIZIndexController> _uiZIndexController;
        [Inject] private IRunService _runService;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.DebugWindow);
        }

        protected override void OnUiElementCreated()
        {
            Root.As<DebugWindowView>()
                .Bind(new DebugWindowViewModel(_tickService, _positionService, _uiService, _saveGameService, _saveGameStorage, _worldSaveGameService, _cheatSaveGames, _runService))
                .AddTo(UIDocumentGameObject);
            _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
        }
    }
}
