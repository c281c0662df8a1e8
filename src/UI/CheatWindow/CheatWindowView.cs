/*
 * Connects the cheat window's template controls to CheatWindowViewModel. The Q attributes name the
 * template elements behind each field. Bind gives each dropdown a placeholder value and a list of
 * choices. Each button's click passes the dropdown's current text and index to a view-model
 * method, which uses the text to spot the placeholder and the index to find the chosen item. Every
 * button and list binding is registered on this view, so all of them end when it is disposed.
 */
using System;
using NaughtyAttributes;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.CheatWindow
{
    public class CheatWindowView : View<CheatWindowViewModel>
    {
        [Q("show-event-dropdown-field")] private DropdownField _showEventDropdownField;

        [Q("show-event-button")] private Button _showEventButton;

        [Q("activate-faction-dropdown-field")] private DropdownField _activateFactionDropdownField;

        [Q("activate-faction-button")] private Button _activateFactionButton;

        [Q("unlock-spiritual-dropdown-field")] private DropdownField _unlockSpiritualUpgradeDropdownField;

        [Q("unlock-spiritual-button")] private Button _unlockSpiritualUpgradeButton;

        [Q("agent-augmentations-and-body-replacements.container")]
        private VisualElement _agentAugmentationsAndBodyReplacementsContainer;

        [Q("unlock-achievement-dropdown-field")] private DropdownField _unlockAchievementDropdownField;

        [Q("unlock-achievement-button")] private Button _unlockAchievementButton;

        [Q("clear-all-achievements-button")] private Button _clearAllAchievementsButton;

        public override IDisposable Bind(CheatWindowViewModel viewModel)
        {
            // The placeholder text is set as the value but is not among the choices, so until the
            // user picks an entry the index matches nothing. The view model therefore checks the
            // text before it trusts the index.
            _showEventDropdownField.value = viewModel.ShowEventValue;
            _showEventDropdownField.choices = viewModel.ShowEventChoices;
            _showEventButton.text = viewModel.ShowEventButtonLabel;
            // Value and index are read inside the callback, at click time, so the lambda always
            // sees the user's latest selection.
            _showEventButton.Bind(() => viewModel.ShowEvent(_showEventDropdownField.value, _showEventDropdownField.index)).AddTo(this);

            _activateFactionDropdownField.value = viewModel.ActivateFactionValue;
            _activateFactionDropdownField.choices = viewModel.ActivateFactionChoices;
            _activateFactionButton.text = viewModel.ActivateFactionButtonLabel;
            _activateFactionButton.Bind(() => viewModel.ActivateFaction(_activateFactionDropdownField.value, _activateFactionDropdownField.index)).AddTo(this);

            _unlockSpiritualUpgradeDropdownField.value = viewModel.ActivateSpiritualUpgradeValue;
            _unlockSpiritualUpgradeDropdownField.choices = viewModel.UnlockSpiritualUpgradeChoices;
            // No text is set here, so this button keeps its label from the template.
            _unlockSpiritualUpgradeButton.Bind(() => viewModel.UnlockUpgrade(_unlockSpiritualUpgradeDropdownField.value, _unlockSpiritualUpgradeDropdownField.index)).AddTo(this);

            // Builds one AgentAugmentationAndBodyReplacementsView for each view model in the
            // sequence, using the lambda as the element factory.
            _agentAugmentationsAndBodyReplacementsContainer.Bind(viewModel.AgentAugmentationAndBodyReplacementsViewModels, () => new AgentAugmentationAndBodyReplacementsView()).AddTo(this);

            _unlockAchievementDropdownField.value = viewModel.UnlockAchievementValue;
            _unlockAchievementDropdownField.choices = viewModel.UnlockAchievementChoices;
            _unlockAchievementButton.Bind(() => viewModel.UnlockAchievement(_unlockAchievementDropdownField.value, _unlockAchievementDropdownField.index)).AddTo(this);
            // Clearing needs no selection, so the method group is bound directly.
            _clearAllAchievementsButton.Bind(viewModel.ClearAllAchievements).AddTo(this);
            
            // The view itself is the disposable that owns all bindings added above.
            return this;
        }
    }
}
