/*
 * Creates the intro cutscene UI each time the intro cutscene service reports the intro being
 * played. Once created, the UI is brought in front of sibling elements and its view is bound to a
 * new view model built from the service, subtitles and video player. The view model gets
 * DestroyUiElementInstance, so it can close the UI itself on skip or when playback ends.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.CutScenes.Intro;
using RALVALOR.Core.Models.CutScenes.Intro.Subtitles;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.UI.CutScenes.Intro
{
    public class IntroCutSceneController : UiElementController, IInitializable
    {
        [Inject] private IIntroCutSceneService _introCutSceneService;
        [Inject] private IntroCutSceneSubtitles _subtitles;
        [Inject] private IntroCutScenePlayer _introCutScenePlayer;

        public void Initialize()
        {
            _introCutSceneService.OnIntroCutScenePlayedAsObservable().Subscribe(_ =>
            {
                CreateUiElementInstance();
            }).AddTo(this);
        }

        protected override void OnUiElementCreated()
        {
            base.OnUiElementCreated();
            Root.BringToFront();

            // The binding is disposed together with the UI document's GameObject.
            Root.As<IntroCutSceneView>()
                .Bind(new IntroCutSceneViewModel(_introCutSceneService, _subtitles, _introCutScenePlayer, DestroyUiElementInstance))
                .AddTo(UIDocumentGameObject);
        }
    }
}
