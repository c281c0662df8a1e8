/*
 * Connects the intro view model to the subtitles label and skip button found by element name.
 * Cursor visibility follows mouse movement, subtitle text and opacity follow video frames, and the
 * skip button fires on click, Space or Escape. Every subscription is tied to the view, which Bind
 * returns.
 */
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.CutScenes.Intro
{
    public class IntroCutSceneView : View<IntroCutSceneViewModel>
    {
        [Q("subtitles")] private Label _subtitles;
        [Q("skip-button")] private Button _skipButton;

        public override System.IDisposable Bind(IntroCutSceneViewModel viewModel)
        {
            viewModel.CursorVisible.Subscribe(value =>
            {
                global::UnityEngine.Cursor.visible = value;
            }).AddTo(this);

            // Ends the cutscene, without the skip sound, once the video finishes.
            viewModel.SkipOnPlaybackEnded().AddTo(this);
            _subtitles.Bind(viewModel.SubtitlesText).AddTo(this);
            _subtitles.BindOpacity(viewModel.SubtitlesOpacity).AddTo(this);
            _skipButton.text = viewModel.SkipLabel;
            _skipButton.Bind(viewModel.Skip, KeyCode.Space, KeyCode.Escape).AddTo(this);
            _skipButton.BindClass(viewModel.SkipButtonOnloadClassName).AddTo(this);

            return this;
        }
    }
}
