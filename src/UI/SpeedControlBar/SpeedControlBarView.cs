/*
 * Binds the speed-control bar's buttons and labels to a SpeedControlBarViewModel. Initialize looks
 * up each element by name in the template root, so it has to run before Bind, which otherwise
 * works on unset fields. Bind then wires display state, click handlers and active-class toggles.
 * It adds every subscription to the view and returns the view as the disposable.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SpeedControlBar
{
    public class SpeedControlBarView : View<SpeedControlBarViewModel>
    {
        private Button _pauseButton;
        private Button _playButton;
        private Button _speed1Button;
        private Button _speed2Button;
        private Button _speed3Button;
        private Label _pausedLabel;
        private Label _speedLabel;
        private Label _speedNumber;

        protected override void Initialize()
        {
            _pauseButton = TemplateRoot.Q<Button>("pause-button");
            _playButton = TemplateRoot.Q<Button>("play-button");
            _speed1Button = TemplateRoot.Q<Button>("speed-1-button");
            _speed2Button = TemplateRoot.Q<Button>("speed-2-button");
            _speed3Button = TemplateRoot.Q<Button>("speed-3-button");
            _pausedLabel = TemplateRoot.Q<Label>("paused-label");
            _speedLabel = TemplateRoot.Q<Label>("speed-label");
            _speedNumber = TemplateRoot.Q<Label>("speed-number");
        }

        public override IDisposable Bind(SpeedControlBarViewModel viewModel)
        {
            // Pause and play display come from opposite mappings of the same state stream, so one
            // button is hidden whenever the other is shown.
            _pauseButton.BindDisplay(viewModel.PauseButtonVisible)
                .AddTo(this);
            _pauseButton.Bind(viewModel.PauseButtonClick)
                .AddTo(this);

            _playButton.BindDisplay(viewModel.PlayButtonVisible)
                .AddTo(this);
            _playButton.Bind(viewModel.PlayButtonClick)
                .AddTo(this);

            _speed1Button.Bind(viewModel.Speed1ButtonClick)
                .AddTo(this);
            // Each speed button receives the class name paired with whether it applies, and only
            // the button whose level matches the current speed level gets true.
            _speed1Button.BindClass(viewModel.Speed1ButtonActiveClass)
                .AddTo(this);

            _speed2Button.Bind(viewModel.Speed2ButtonClick)
                .AddTo(this);
            _speed2Button.BindClass(viewModel.Speed2ButtonActiveClass)
                .AddTo(this);

            _speed3Button.Bind(viewModel.Speed3ButtonClick)
                .AddTo(this);
            _speed3Button.BindClass(viewModel.Speed3ButtonActiveClass)
                .AddTo(this);

            // The label text is assigned once from a string localized at bind time, so it does not
            // follow later language changes; only its display is bound.
            _pausedLabel.text = viewModel.PausedLabel;
            _pausedLabel.BindDisplay(viewModel.PausedLabelVisible)
                .AddTo(this);

            _speedLabel.text = viewModel.SpeedLabel;
            _speedLabel.BindDisplay(viewModel.SpeedLabelVisible)
                .AddTo(this);

            _speedNumber.Bind(viewModel.SpeedNumber)
                .AddTo(this);
            _speedNumber.BindDisplay(viewModel.SpeedNumberVisible)
                .AddTo(this);

            return this;
        }
    }
}
