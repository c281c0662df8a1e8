/*
 * Fills the debug window's labels and buttons, found by element name, from the debug view model.
 * Most labels follow observable strings for frame rate, draw calls, render time, tick time,
 * cursor, run time and save status, while the target frame rate is written once. The save game
 * label also reacts to left clicks, and the autosave and copy-to-editor buttons run view model
 * actions. Every subscription is tied to the view, which Bind returns as its disposable.
 */
using System;
using RALVALOR.Game.UI.CurrentAct;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.DebugWindow
{
    public class DebugWindowView : View<DebugWindowViewModel>
    {
        // FPS
        [Q("fps-value")] private Label _fpsLabel;
        [Q("target-fps-value")] private Label _targetFpsLabel;
        [Q("max-fps-value")] private Label _maxFpsLabel;
        [Q("tick-time-value")] private Label _tickTime;
        [Q("draw-calls-value")] private Label _drawCallsLabel;
        [Q("render-time-value")] private Label _renderTimeLabel;
        [Q("cursor-position-value")] private Label _cursorPositionLabel;
        [Q("cursor-type-value")] private Label _cursorTypeLabel;
        // Game 
        [Q("runtime-value")] private Label _runtimeLabel;

        // Save Game
        [Q("save-game-value")] private Label _saveGameLabel;

        // Debug
        [Q("autosave-button")] private Button _autosaveButton;
        [Q("copy-to-editor-button")] private Button _copyToEditorButton;

        public override IDisposable Bind(DebugWindowViewModel viewModel)
        {
            _fpsLabel.Bind(viewModel.AverageFPS).AddTo(this);
            // Read once at bind time, so a later change to the target frame rate is not shown
            // until the view is bound again.
            _targetFpsLabel.text = viewModel.TargetFPS;
            _maxFpsLabel.Bind(viewModel.MaxFPS).AddTo(this);
            _drawCallsLabel.Bind(viewModel.AverageDrawCalls).AddTo(this);
            _renderTimeLabel.Bind(viewModel.AveragesRenderTime).AddTo(this);
            _tickTime.Bind(viewModel.AverageTickTime).AddTo(this);
            _cursorPositionLabel.Bind(viewModel.CursorPosition).AddTo(this);
            _cursorTypeLabel.Bind(viewModel.CursorType).AddTo(this);
            _runtimeLabel.Bind(viewModel.Runtime).AddTo(this);
            // The save label both shows the save status and acts as a click target.
            _saveGameLabel.BindLeftClick(viewModel.OpenSaveGameDir).AddTo(this);
            _saveGameLabel.Bind(viewModel.SaveGame).AddTo(this);
            _autosaveButton.Bind(viewModel.Autosave).AddTo(this);

            _copyToEditorButton.Bind(viewModel.CopyToEditor).AddTo(this);
            _copyToEditorButton.SetDisplay(viewModel.CopyToEditorDisplay);
            _copyToEditorButton.BindEnabled(viewModel.CopyToEditorEnabled).AddTo(this);

            return this;
        }
    }
}
