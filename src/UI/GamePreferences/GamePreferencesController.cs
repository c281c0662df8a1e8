/*
 * Hooks the preferences window's show and hide to the GamePreferencesWindow id, and reports
 * GamePreferencesOpened as its forced pause reason. On creation, the root is bound to a view model
 * built from the four injected services and brought in front of other elements.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.DistributionPlatform;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.UI.Dialogs;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.GamePreferences
{
  public class GamePreferencesController : UiElementController, IInitializable
  {
    [Inject] private IGameService _gameService;
    [Inject] private ISceneLoader _sceneLoader;
    [Inject] private IDistributionPlatformService _distributionPlatformService;
    [Inject] private IWorldSaveGameService _worldSaveGameService;
    
    public void Initialize() => SetupWindowShowHideEvents(UIElementId.GamePreferencesWindow);
    protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.GamePreferencesOpened;

    protected override void OnUiElementCreated()
    {
      // Tied to the document's game object, so the binding is disposed along with the window.
      Root.As<GamePreferencesView>()
        .Bind(new GamePreferencesViewModel(_distributionPlatformService,
          _gameService,
          _sceneLoader,
          _worldSaveGameService))
        .AddTo(UIDocumentGameObject);

      Root.BringToFront();
    }
  }
}
