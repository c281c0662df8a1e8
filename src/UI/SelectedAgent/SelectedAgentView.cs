/*
 * Wires the selected-agent panel's UI Toolkit elements to a SelectedAgentViewModel in a single
 * Bind call. Static texts are copied once, and reactive values are subscribed with their
 * subscriptions registered on the view. Clicks, return and focus-out events call back into
 * view-model methods. Needs, personality traits and faction opinions are bound by looking up one
 * child element per enum value. Perks and agent opinions are rebuilt as child lists from
 * observable collections.
 */
using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Agents;
using RALVALOR.Game.UI.Agents.AgentOpinions;
using RALVALOR.Game.UI.Agents.FactionOpinions;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SelectedAgent
{
    public class SelectedAgentView : View<SelectedAgentViewModel>
    {
        [Inject]
        private ViewFactory<AgentOpinionView> _agentOpinionViewFactory;

        [Q("agent-name")] 
        private VisualElement _nameContainer;
        [Q("agent-name-label")] 
        private Label _nameLabel;
        [Q("agent-name-text-field")] 
        private TextField _nameTextField;
        [Q("agent-portrait")] 
        private VisualElement _agentPortrait;
        [Q("prev-agent")] 
        private Button _previousAgentButton;
        [Q("next-agent")] 
        private Button _nextAgentButton;
        [Q("agent-status")] 
        private Label _statusLabel;

        [Q("fear-row")] 
        private VisualElement _fearContainer;
        [Q("fear-value")] 
        private Label _fearValueLabel;
        [Q("fear-label")] 
        private Label _fearLabelLabel;
        [Q("fear-needle")] 
        private VisualElement _fearNeedle;

        [Q("discontent-row")] 
        private VisualElement _discontentContainer;
        [Q("discontent-label")] 
        private Label _discontentLabelLabel;
        [Q("discontent-value")] 
        private Label _discontentValueLabel;

        [Q("needs-row")]
        private VisualElement _needsContainer;

        [Q("personality-label")]
        private Label _basicTraitsLabel;
        [Q("agent-personality-traits")]
        private VisualElement _basicTraits;
        [Q("agent-personality-container")]
        private VisualElement _basicTraitsContainer;
        [Q("personality-disabled-icon")]
        private VisualElement _personalityDisabledIcon;
        
        [Q("agent-factions")]
        private VisualElement _agentFactionsContainer;

        [Q("perk-row")] 
        private VisualElement _perksContainer;
        
        [Q("agent-opinions-label")] 
        private Label _agentOpinionsLabel;
        [Q("agent-opinions.agents")] 
        private VisualElement _agentOpinionsContainer;

        [Q("debug-label")]
        private Label _debugLabel;

        [Q("faction-opinions-label")] 
        private Label _factionOpinionLabel;
        
        public override IDisposable Bind(SelectedAgentViewModel viewModel)
        {
            // The template root serves as the expand/collapse control, and its view model shares
            // the sub-controller whose expanded state decides whether agent opinions are listed.
            TemplateRoot.As<ExpandCollapseView>().Bind(viewModel.ExpandCollapseViewModel).AddTo(this);

            // Adds or removes the editing class on the name container as the rename state changes.
            _nameContainer.BindClass(viewModel.NameEditingClassName).AddTo(this);

            _nameLabel.Bind(viewModel.Name).AddTo(this);
            _nameLabel.BindTooltip(viewModel.NameDescription);
            _nameLabel.BindLeftClick(viewModel.StartEditingName).AddTo(this);

            // The limit is the larger of 20 and the current name length, so a 25-character name
            // yields 25 and is not cut off when editing begins.
            _nameTextField.maxLength = viewModel.NameMaxLength;
            // Focusing is deferred by one frame after editing starts, and the cursor is placed
            // after the prefilled current name.
            _nameTextField.BindOnNextFrame(viewModel.NameEditingStarted, (textField, _) => {
                textField.FocusAndSetCursorToEnd();
            }).AddTo(this);
            // Typed text goes through ChangeName, which trims it, so entering "  Ana " stores
            // "Ana" as the pending name.
            _nameTextField.Bind(viewModel.NewName, viewModel.ChangeName).AddTo(this);
            // Pressing return and leaving the field both commit the pending name to the agent and
            // end editing.
            _nameTextField.BindReturn(viewModel.EndEditingName).AddTo(this);
            _nameTextField.BindFocusOut(viewModel.EndEditingName).AddTo(this);

            var portraitView = _agentPortrait.As<AgentPortraitView>();
            portraitView.Bind(viewModel.PortraitViewModel).AddTo(this);
            // Clicking the portrait focuses the agent through the view model, which also plays a
            // click sound.
            portraitView.TemplateRoot.BindLeftClick(viewModel.Focus).AddTo(this);

            _previousAgentButton.Bind(viewModel.SelectPrevious).AddTo(this);
            _previousAgentButton.BindTooltip(viewModel.SelectPreviousDescription);
            _nextAgentButton.Bind(viewModel.SelectNext).AddTo(this);
            _nextAgentButton.BindTooltip(viewModel.SelectNextDescription);

            _statusLabel.Bind(viewModel.Status).AddTo(this);

            _fearContainer.BindTooltip(viewModel.FearDescription).AddTo(this);
            _fearValueLabel.Bind(viewModel.FearValue).AddTo(this);
            _fearLabelLabel.text = viewModel.FearLabel;
            // Two bindings share the needle element. Each predicate matches only the class names
            // its own stream emits (up/down for direction, red/green for colour), which keeps the
            // two class sets apart.
            _fearNeedle.BindClass(viewModel.NeedleUpDownClassName, static value => value.StartsWith("icon-up") || value.StartsWith("icon-down")).AddTo(this);
            _fearNeedle.BindClass(viewModel.NeedleColorClassName, static value => value.Equals("icon-green") || value.Equals("icon-red")).AddTo(this);

            _discontentContainer.BindTooltip(viewModel.DiscontentDescription).AddTo(this);
            _discontentValueLabel.Bind(viewModel.DiscontentValue).AddTo(this);
            _discontentLabelLabel.text = viewModel.DiscontentLabel;

            // Relies on the needs row holding one element per NeedType value, named "need-" plus
            // the kebab-case form of the value.
            foreach (var type in Enums.GetValues<NeedType>())
            {
                _needsContainer.Q("need-" + type.ToKebabCase(), null).As<NeedView>().Bind(viewModel.GetNeedViewModel(type)).AddTo(this);
            }
            
            _basicTraitsLabel.text = viewModel.BasicTraitLabel;
            _basicTraitsLabel.BindTooltip(viewModel.BasicTraitDescription);
            
            _basicTraitsContainer.BindClass(viewModel.BasicTraitsClassName).AddTo(this);

            _personalityDisabledIcon.BindTooltip(viewModel.AgentOpinionDisabledDescription);
            // Uses the same per-enum lookup for personality traits, with the "agent-personality-"
            // prefix.
            foreach (var type in Enums.GetValues<BasicTraitType>())
            {
                _basicTraits.Q("agent-personality-" + type.ToKebabCase(), null).As<BasicTraitView>().Bind(viewModel.GetBasicTraitViewModel(type)).AddTo(this);
            }
            
            _factionOpinionLabel.text = viewModel.FactionOpinionLabel;
            _factionOpinionLabel.BindTooltip(viewModel.FactionOpinionDescription);
            // Uses the same pattern for every faction type, with the "faction-" prefix.
            foreach (var factionType in Enums.GetValues<RALVALOR.Core.Models.Factions.FactionType>())
            {
                _agentFactionsContainer.Q("faction-" + factionType.ToKebabCase(), null).As<FactionOpinionView>().Bind(viewModel.GetFactionOpinionViewModel(factionType)).AddTo(this);
            }
            
            // For each emitted collection of perk view models, perk icons are created as plain
            // PerkIconView instances.
            _perksContainer.Bind<IPerkIconViewModel>(
                viewModel.PerkViewModels,
                static () => new PerkIconView()
            ).AddTo(this);
            
            _debugLabel.BindDisplay(viewModel.DebugLabelVisible).AddTo(this);
            _debugLabel.Bind(viewModel.DebugLabelContent).AddTo(this);
            
            _agentOpinionsLabel.text = viewModel.AgentOpinionLabel;
            _agentOpinionsLabel.BindTooltip(viewModel.AgentOpinionDescription);

            // Agent opinion entries are created through the injected factory, and the list stays
            // empty while the panel is collapsed.
            _agentOpinionsContainer.Bind(viewModel.AgentOpinionViewModels, () => _agentOpinionViewFactory.Create()).AddTo(this);
            
            // The view itself is the returned disposable, so disposing it ends every subscription
            // registered with AddTo(this).
            return this;
        }
    }
}
