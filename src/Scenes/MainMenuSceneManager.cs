/*
 * On Start, hides the cursor, registers the main menu scene and awaits the save-game load; as
 * async void, Start doesn't hold Unity for it.
 */
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Scenes;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Scenes
{
    public class MainMenuSceneManager : MonoBehaviour
    {
        [Inject] private ISceneLoader _sceneLoader;
        [Inject] private ISaveGameService _saveGameService;

        public async void Start()
        {
            Cursor.visible = false;

            _sceneLoader.EnterScene(SceneId.MainMenu);

            await _saveGameService.LoadAsync();
        }
    }
}
