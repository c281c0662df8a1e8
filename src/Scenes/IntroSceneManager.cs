/*
 * Plays the intro. Once injection completes it hides the cursor, registers the intro scene and
 * runs a DOTween sequence that fades two logos in and out, posting a Fabric sound event for each
 * logo and sending a game-started telemetry event. When the sequence completes the cursor is shown
 * again and either the disclaimer opens or the main menu loads, depending on game settings.
 */
using DG.Tweening;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Telemetry;
using RALVALOR.Game.UI.Disclaimer;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Scenes
{
    public class IntroSceneManager : MonoBehaviour, IInitializable
    {
        [Inject] private ISceneLoader _sceneLoader;
        [Inject] private DisclaimerController _disclaimerController;
        [Inject] private ITelemetryService _telemetryService;

        [SerializeField] private SpriteRenderer norriZoGamesLogo;
        [SerializeField] private SpriteRenderer ralvalinLogo;

        public void Initialize()
        {
            Cursor.visible = false;

            _sceneLoader.EnterScene(SceneId.Intro);
            StartAnimation();
        }

        private void StartAnimation()
        {
            // Both logos stay hidden until the sequence's OnStart makes them transparent and
            // active.
            norriZoGamesLogo.gameObject.SetActive(false);
            ralvalinLogo.gameObject.SetActive(false);

            // Appended steps run back to back: wait 0–0.75 s, first logo in 0.75–1.25, hold to
            // 2.75, out to 3.25, wait to 3.75, second logo in to 4.25, hold to 5.75, out to 6.25,
            // wait to 7.0 s. InsertCallback times are absolute, so changing an appended duration
            // moves the fades but not the callbacks.
            var sequence = DOTween.Sequence()
                .SetEase(Ease.Flash)
                .OnStart(() =>
                {
                    // Alpha is set to 0 before activation, so the logo is active but invisible
                    // until its fade-in.
                    norriZoGamesLogo.material.color = new Color(1, 1, 1, 0.0f);
                    norriZoGamesLogo.gameObject.SetActive(true);
                    ralvalinLogo.material.color = new Color(1, 1, 1, 0.0f);
                    ralvalinLogo.gameObject.SetActive(true);
                })
                .AppendInterval(0.75f)
                .Append(norriZoGamesLogo.material.DOFade(1, 0.5f))
                .InsertCallback(0.6f, () =>
                {
                    // Fires at 0.6 s, 0.15 s before this logo's fade-in begins at 0.75 s.
                    FabricEventManager.PostEvent(FabricEventName.Intro_NorriZoLogo);
                })
                .AppendInterval(1.5f)
                .Append(norriZoGamesLogo.material.DOFade(0, 0.5f))
                .AppendInterval(0.5f)
                .Append(ralvalinLogo.material.DOFade(1, 0.5f))
                .InsertCallback(3.6f, () =>
                {
                    // Fires at 3.6 s, 0.15 s before the second logo's fade-in begins at 3.75 s.
                    FabricEventManager.PostEvent(FabricEventName.Intro_RalvalinLogo);
                })
                .InsertCallback(3, () =>
                {
                    // Fires at 3 s, during the first logo's fade-out from 2.75 to 3.25 s.
                    _telemetryService.SendEvent(new TelemetryEvent(TelemetryEventName.GameStarted));
                })
                .AppendInterval(1.5f)
                .Append(ralvalinLogo.material.DOFade(0, 0.5f))
                .AppendInterval(0.75f)
                .OnComplete(() =>
                {
                    // Shows again the cursor that Initialize hid.
                    Cursor.visible = true;

                    bool shouldShowDisclaimer = GameSettings.ShowIntroDisclaimer();
                    if (shouldShowDisclaimer)
                    {
                        _disclaimerController.Open();
                    }
                    else
                    {
                        _sceneLoader.LoadMainMenuScene();
                    }
                }).Play();
        }
    }
}
