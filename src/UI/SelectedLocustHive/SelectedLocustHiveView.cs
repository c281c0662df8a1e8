/*
 * Binds a SelectedLocustHiveViewModel to the HUD elements found by the Q attributes. Static texts
 * are copied once, while clicks, current health and the bar width are bound as subscriptions added
 * to this view. Bind returns the view itself as the disposable, which the controller disposes
 * before binding the next hive.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedLocustHive
{
    public class SelectedLocustHiveView : View<SelectedLocustHiveViewModel>
    {
        [Q("select-next")] private Button _selectNextButton;
        [Q("select-previous")] private Button _selectPreviousButton;

        [Q("locust-hive-title")] private Label _locustHiveTitleLabel;
        [Q("description")] private Label _descriptionLabel;
        
        [Q("health-label")] private Label _healthLabel;
        [Q("health-text-current")] private Label _healthTextCurrent;
        [Q("health-text-max")] private Label _healthTextMax;
        [Q("bar")] private VisualElement _bar;

        public override IDisposable Bind(SelectedLocustHiveViewModel viewModel)
        {
            _locustHiveTitleLabel.text = viewModel.Title;
            // Clicking the title calls Focus, which moves the camera to the hive.
            _locustHiveTitleLabel.BindLeftClick(viewModel.Focus).AddTo(this);
            
            _descriptionLabel.text = viewModel.Description;
            
            // CanSelectNextOrPrevious is read once per bind, so the buttons' visibility does not
            // follow later changes until the next bind.
            _selectNextButton.SetDisplay(viewModel.CanSelectNextOrPrevious);
            _selectNextButton.Bind(viewModel.SelectNext).AddTo(this);
            // The tooltip gets a Func rather than a string, so the label and hotkey text are
            // rebuilt each time it is invoked.
            _selectNextButton.BindTooltip(viewModel.SelectNextDescription);
            
            _selectPreviousButton.SetDisplay(viewModel.CanSelectNextOrPrevious);
            _selectPreviousButton.Bind(viewModel.SelectPrevious).AddTo(this);
            _selectPreviousButton.BindTooltip(viewModel.SelectPreviousDescription);

            _healthLabel.text = viewModel.HealthLabelText;
            _healthTextCurrent.Bind(viewModel.CurrentHealthText).AddTo(this);
            _healthTextMax.text = viewModel.MaxHealthText;
            
            // Each health notification produces a percentage StyleLength that is written into the
            // bar's width.
            _bar.BindStyle(viewModel.GrowthBarWidth,
                (element, length) => element.style.width = length).AddTo(this);
            
            return this;
        }
    }
}
