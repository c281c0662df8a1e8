/*
 * Shows the night horn automation section of a selected building's panel and connects it to its
 * view model. Initialize looks up each label and button by element name once, and Bind then either
 * hides the whole section or fills it. Static texts are copied once, while the toggle, the four
 * hour buttons and the two hour labels are bound to the view model's commands and observables.
 * Each binding is registered on the view with AddTo, and the view itself is returned as the
 * disposable handle.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.NightHornAutomation
{
    public class NightHornAutomationView : View<NightHornAutomationViewModel>
    {
        /// <summary>
        /// These fields stay null until Initialize runs, so Bind depends on Initialize having been
        /// called first.
        /// </summary>
        private Label _titleLabel;
        private Label _descriptionLabel;
        private Button _activeToggleButton;
        private Label _startLabel;
        private Button _startHourDecrementButton;
        private Button _startHourIncrementButton;
        private Label _startHourLabel;
        private Label _endLabel;
        private Button _endHourDecrementButton;
        private Button _endHourIncrementButton;
        private Label _endHourLabel;

        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("section-night-horn-automation-title");
            _descriptionLabel = TemplateRoot.Q<Label>("night-horn-automation-description");
            _activeToggleButton = TemplateRoot.Q<Button>("active-toggle");
            _startLabel = TemplateRoot.Q<Label>("start-title");
            _startHourDecrementButton = TemplateRoot.Q<Button>("start-hour-decrement-button");
            _startHourIncrementButton = TemplateRoot.Q<Button>("start-hour-increment-button");
            _startHourLabel = TemplateRoot.Q<Label>("start-hour");
            _endLabel = TemplateRoot.Q<Label>("end-title");
            _endHourDecrementButton = TemplateRoot.Q<Button>("end-hour-decrement-button");
            _endHourIncrementButton = TemplateRoot.Q<Button>("end-hour-increment-button");
            _endHourLabel = TemplateRoot.Q<Label>("end-hour");
        }
        
        public override IDisposable Bind(NightHornAutomationViewModel viewModel)
        {
            // When the building has no automation, the section is hidden and nothing is bound.
            if (viewModel.HasNightHornAutomation)
            {
                TemplateRoot.style.display = DisplayStyle.Flex;
                
                
                // The title, the description and the two headings are assigned once here and do
                // not follow later changes in the view model.
                _titleLabel.text = viewModel.Title;
                _descriptionLabel.text = viewModel.Description;
                
                // The toggle gets both its click action and a class binding, so its look tracks
                // the active state.
                _activeToggleButton.Bind(viewModel.Toggle).AddTo(this);
                _activeToggleButton.BindClass(viewModel.ToggleActiveClass).AddTo(this);

                _startLabel.text = viewModel.StartTitle;
                _startHourDecrementButton.Bind(viewModel.DecrementStartHour).AddTo(this);
                _startHourIncrementButton.Bind(viewModel.IncrementStartHour).AddTo(this);
                // The hour labels are bound to observables and update as the hours change; the
                // buttons on either side only send the commands.
                _startHourLabel.Bind(viewModel.StartHour).AddTo(this);
                
                _endLabel.text = viewModel.EndTitle;
                _endHourDecrementButton.Bind(viewModel.DecrementEndHour).AddTo(this);
                _endHourIncrementButton.Bind(viewModel.IncrementEndHour).AddTo(this);
                _endHourLabel.Bind(viewModel.EndHour).AddTo(this);
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }
            
            return this;
        }
    }
}
