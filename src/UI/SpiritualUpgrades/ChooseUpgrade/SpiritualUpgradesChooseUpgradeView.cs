/*
 * Fills the choose-upgrade window from its view model. Initialize looks up each element once by
 * name. It scopes the option queries to the normal and final containers, because both contain a
 * button named option1 with the same inner label and icon names. Bind adds the background and
 * normal-or-final classes to the root and sets the title and description. Depending on
 * NextIsFinal, it then wires either the two normal options and the or label or the single final
 * option, and it always wires the later button. Button subscriptions are tied to the view, which
 * Bind returns as the disposable.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade
{
    public class SpiritualUpgradesChooseUpgradeView : View<SpiritualUpgradesChooseUpgradeViewModel>
    {
        private VisualElement _root;
        private Label _titleLabel;
        private Label _descriptionLabel;
        private VisualElement _normalUpgradeContainer;
        private VisualElement _finalUpgradeContainer;
        private Button _normalFirstOptionButton;
        private Label _normalFirstOptionLabel;
        private VisualElement _normalFirstOptionIcon;
        private Button _normalSecondOptionButton;
        private Label _normalSecondOptionLabel;
        private VisualElement _normalSecondOptionIcon;
        private Button _finalOptionButton;
        private Label _finalOptionLabel;
        private VisualElement _finalOptionIcon;
        private Button _optionLaterButton;
        private Label _orLabel;

        protected override void Initialize()
        {
            _root = TemplateRoot.Q("root");
            
            _titleLabel = TemplateRoot.Q<Label>("title");
            // The description label is looked up inside the body element, so a label with the same
            // name elsewhere in the template is not picked up.
            _descriptionLabel = TemplateRoot.Q("body").Q<Label>("description");
            
            _normalUpgradeContainer = TemplateRoot.Q("spiritual-upgrades-normal");
            _normalFirstOptionButton = _normalUpgradeContainer.Q<Button>("option1");
            _normalFirstOptionLabel = _normalFirstOptionButton.Q<Label>("unlock-label");
            _normalFirstOptionIcon = _normalFirstOptionButton.Q("spiritual-upgrade-icon");     
            _orLabel = _normalUpgradeContainer.Q<Label>("or");   
            _normalSecondOptionButton = _normalUpgradeContainer.Q<Button>("option2");
            _normalSecondOptionLabel = _normalSecondOptionButton.Q<Label>("unlock-label");
            _normalSecondOptionIcon = _normalSecondOptionButton.Q("spiritual-upgrade-icon");
            
            _finalUpgradeContainer = TemplateRoot.Q("spiritual-upgrades-final");
            _finalOptionButton = _finalUpgradeContainer.Q<Button>("option1");
            _finalOptionLabel = _finalOptionButton.Q<Label>("unlock-label");
            _finalOptionIcon = _finalOptionButton.Q("spiritual-upgrade-icon");
            
            _optionLaterButton = TemplateRoot.Q<Button>("option-later");
        }
        
        public override IDisposable Bind(SpiritualUpgradesChooseUpgradeViewModel viewModel)
        {
            _root.AddToClassList(viewModel.BackgroundClassName);
            // Bind does not hide either container itself; in the visual tree, only the class added
            // here tells the normal and final layouts apart.
            _root.AddToClassList(viewModel.NormalOrFinalClass);
            
            _titleLabel.text = viewModel.Title;
            _descriptionLabel.text = viewModel.Description;

            // Only the branch that matches NextIsFinal gets click bindings, tooltips, label text
            // and icon classes; the other container's buttons are left unbound.
            if (!viewModel.NextIsFinal)
            {
                _normalFirstOptionButton.Bind(viewModel.ChooseFirst).AddTo(this);
                _normalFirstOptionButton.BindTooltip(viewModel.NormalOptionOneDescription);
                _normalFirstOptionLabel.text = viewModel.NormalOptionOneName;
                _normalFirstOptionIcon.AddToClassList(viewModel.NormalOptionOneIconClass);
                _orLabel.text = viewModel.OrText;

                _normalSecondOptionButton.Bind(viewModel.ChooseSecond).AddTo(this);
                _normalSecondOptionLabel.text = viewModel.NormalOptionTwoName;
                _normalSecondOptionButton.BindTooltip(viewModel.NormalOptionTwoDescription);
                _normalSecondOptionIcon.AddToClassList(viewModel.NormalOptionTwoIconClass);
            }
            else
            {
                _finalOptionButton.Bind(viewModel.ChooseFinal).AddTo(this);
                _finalOptionButton.BindTooltip(viewModel.FinalOptionDescription);
                _finalOptionLabel.text = viewModel.FinalOptionName;
                _finalOptionIcon.AddToClassList(viewModel.FinalOptionIconClass);
            }

            // The later button is bound in both the normal and the final layout.
            _optionLaterButton.Bind(viewModel.ChooseLater).AddTo(this);
            _optionLaterButton.text = viewModel.ChooseLaterText;
            
            return this;
        }
    }
}
