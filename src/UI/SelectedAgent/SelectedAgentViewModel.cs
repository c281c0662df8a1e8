/*
 * Presents one agent to the selected-agent view as observables, plain strings, tooltip functions
 * and freshly built child view models. Rename state lives in two reactive properties. Starting an
 * edit copies the agent's name into the pending value, typed text is trimmed into it, and ending
 * the edit writes it back to the agent. Selection changes go to the selected-agent service, and
 * the agent-opinion list combines the expand/collapse state with the agent's opinions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Agents;
using RALVALOR.Game.UI.Agents.AgentOpinions;
using RALVALOR.Game.UI.Agents.FactionOpinions;
using RALVALOR.Game.UI.Icons.Perks;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.SelectedAgent
{
    /// <summary>
    /// The ViewModel for <see cref="SelectedAgentView"/>. 
    /// </summary>
    public class SelectedAgentViewModel
    {
        /// <summary>
        /// Localization keys for headings, descriptions and lore texts, all looked up in the
        /// user-interface table.
        /// </summary>
        private static readonly LocaKey BasicTraitsLocaKey = new (
            TableReferenceId.UserInterface,
            "selectedAgentView.basicTraits"
        );
        private static readonly LocaKey BasicTraitsLoreLocaKey = new (
            TableReferenceId.UserInterface,
            "selectedAgentView.basicTraits.lore"
        );
        private static readonly LocaKey BasicTraitsDescriptionLocaKey = new (
            TableReferenceId.UserInterface,
            "selectedAgentView.basicTraits.description"
        );
        
        private static readonly LocaKey FactionOpinionsLocaKey = new (
            TableReferenceId.UserInterface,
            "selectedAgentView.factionOpinions"
        );
        private static readonly LocaKey FactionOpinionsLoreLocaKey = new (
            TableReferenceId.UserInterface,
            "selectedAgentView.factionOpinions.lore"
        );
        private static readonly LocaKey FactionOpinionsDescriptionLocaKey = new (
            TableReferenceId.UserInterface,
            "selectedAgentView.factionOpinions.description"
        );
        
        private static readonly LocaKey AgentOpinionsLocaKey = new(
            TableReferenceId.UserInterface,
            "selectedAgentView.agentOpinions"
        );
        private static readonly LocaKey AgentOpinionsDescriptionLocaKey = new(
            TableReferenceId.UserInterface,
            "selectedAgentView.agentOpinions.description"
        );
        
        private static readonly LocaKey AgentBasicTraitsDisabledLocaKey = new(
            TableReferenceId.UserInterface,
            "selectedAgentView.basicTraits.disabled"
        );

        private readonly ExpandCollapseSubController _expandCollapseSubController;
        private readonly ISelectedAgentService _selectedAgentService;
        private readonly IAgentService _agentService;
        private readonly IPerkService _perkService;
        private readonly IUIElementService _uiElementService;
        private readonly Agent _agent;

        /// <summary>
        /// Whether the name is being edited; this drives the editing class and the focus request.
        /// </summary>
        private readonly IReactiveProperty<bool> _nameIsEditing = new ReactiveProperty<bool>(false);
        /// <summary>
        /// Pending name shown in the text field while editing, written to the agent only when
        /// editing ends.
        /// </summary>
        private readonly IReactiveProperty<string> _newName = new ReactiveProperty<string>(string.Empty);

        public SelectedAgentViewModel(
            ExpandCollapseSubController expandCollapseSubController,
            ISelectedAgentService selectedAgentService,
            IAgentService agentService,
            IPerkService perkService,
            IUIElementService uiElementService,
            Agent agent
        )
        {
            _expandCollapseSubController = expandCollapseSubController;
            _selectedAgentService = selectedAgentService;
            _agentService = agentService;
            _perkService = perkService;
            _uiElementService = uiElementService;
            _agent = agent;
        }

        public IObservable<string> Name => _agent.OnNameChangedAsObservable();
        public Func<string> NameDescription => (() => LocaKeys.ClickToRename.Localize().ToWhite());
        /// <summary>
        /// The limit is at least 20, or the current name length if that is longer; a 24-character
        /// name gives 24.
        /// </summary>
        public int NameMaxLength => Mathf.Max(20, _agent.Name.Length);
        public IObservable<Tuple<string, bool>> NameEditingClassName => _nameIsEditing.Select((value) => Tuple.Create("editing", value));

        /// <summary>
        /// Emits Unit whenever the editing flag is true, including its current value at
        /// subscription, and the view uses this to focus the field.
        /// </summary>
        public IObservable<Unit> NameEditingStarted => _nameIsEditing.Where((value) => value).Select((_) => Unit.Default);
        public IObservable<string> NewName => _newName;

        /// <summary>
        /// The pending name is set before the flag, so the text field already holds the current
        /// name when editing starts.
        /// </summary>
        public void StartEditingName() {
            _newName.Value = _agent.Name; 
            _nameIsEditing.Value = true;
        }

        public void EndEditingName()
        {
            // Writes the pending name back to the agent even when it was not changed.
            _agent.Name = _newName.Value;
            _nameIsEditing.Value = false;
        }
        
        public void ChangeName (string name) {
            // Trims each change, so leading and trailing spaces never reach the pending name.
            _newName.Value = name.Trim();
        }

        public IObservable<string> Status => _agent.GetStatus();

        public string FearLabel => UIExtensions.FearLabel;
        public IObservable<string> FearValue => _agent.GetFearValue();
        public IObservable<Func<string>> FearDescription => _agent.GetFearDescription();
        
        /// <summary>
        /// Re-evaluated on each fear value notification: a positive Change gives "icon-up", and
        /// zero or a negative value gives "icon-down".
        /// </summary>
        public IObservable<string> NeedleUpDownClassName => _agent.Fear.OnValueChangedAsObservable()
            .Select(_ => _agent.Fear.Change > 0f ? "icon-up" : "icon-down");
        /// <summary>
        /// Uses the same test for colour, so Change 2 gives "icon-red" and Change 0 or -1 gives
        /// "icon-green".
        /// </summary>
        public IObservable<string> NeedleColorClassName => _agent.Fear.OnValueChangedAsObservable()
            .Select(_ => _agent.Fear.Change > 0f ? "icon-red" : "icon-green");

        public string DiscontentLabel => UIExtensions.DiscontentLabel;
        public IObservable<string> DiscontentValue => _agent.GetDiscontentValue();
        public IObservable<Func<string>> DiscontentDescription => _agent.GetDiscontentDescription();

        /// <summary>
        /// Each access builds a new portrait view model.
        /// </summary>
        public AgentPortraitViewModel PortraitViewModel => new(_agent);

        public string FactionOpinionLabel => FactionOpinionsLocaKey.Localize();
        /// <summary>
        /// Tooltip texts are Func&lt;string&gt;, so localization happens when the text is
        /// requested. Here the description and the lore are joined by a blank line.
        /// </summary>
        public Func<string> FactionOpinionDescription => () => FactionOpinionsDescriptionLocaKey.Localize() + "\n\n" + FactionOpinionsLoreLocaKey.Localize().ToLore();

        public string AgentOpinionLabel => AgentOpinionsLocaKey.Localize();
        public Func<string> AgentOpinionDescription => () => AgentOpinionsDescriptionLocaKey.Localize();
        public Func<string> AgentOpinionDisabledDescription => () => AgentBasicTraitsDisabledLocaKey.Localize();

        
        public string BasicTraitLabel => BasicTraitsLocaKey.Localize();
        public Func<string> BasicTraitDescription => () => BasicTraitsDescriptionLocaKey.Localize() + "\n\n" + BasicTraitsLoreLocaKey.Localize().ToLore();
        /// <summary>
        /// Emits the "no-personality" class flag from the traits' IsDisabled state on each trait
        /// change.
        /// </summary>
        public IObservable<Tuple<string, bool>> BasicTraitsClassName => _agent.BasicTraits.OnAnyChangedAsObservable().Select(_ => Tuple.Create("no-personality", _agent.BasicTraits.IsDisabled));

        public void Focus() {
            // The click sound is posted before the agent is focused.
            FabricEventManager.PostEvent(Core.Audio.Fabric.FabricEventName.PlayInteractionClick);
            _agent.Focus();
        }
        
        public void SelectNext() {
            _selectedAgentService.SelectNext();
        }

        /// <summary>
        /// Appends the select-next hotkey in parentheses after the localized label.
        /// </summary>
        public Func<string> SelectNextDescription => () => $"{LocaKeys.Next.Localize().ToWhite()} ({_selectedAgentService.SelectNextHotKey})";

        public void SelectPrevious() {
            _selectedAgentService.SelectPrevious();
        }
        
        public Func<string> SelectPreviousDescription => () => $"{LocaKeys.Previous.Localize().ToWhite()} ({_selectedAgentService.SelectPreviousHotKey})";
        
        public IObservable<IEnumerable<PerkIconViewModel>> PerkViewModels => _agent.GetPerkViewModels(_perkService);

        /// <summary>
        /// Built on each access. The view binds it once, and it shares the sub-controller whose
        /// Expanded stream gates the agent opinions.
        /// </summary>
        public ExpandCollapseViewModel ExpandCollapseViewModel => new(_expandCollapseSubController);

        public NeedViewModel GetNeedViewModel(NeedType needType) => new(needType, _agent.Needs.ByType(needType));
        public BasicTraitViewModel GetBasicTraitViewModel(BasicTraitType type) => new(type, _agent.BasicTraits.ByType(type));
        /// <summary>
        /// Faction opinions always use the long text type here.
        /// </summary>
        public FactionOpinionViewModel GetFactionOpinionViewModel(FactionType factionType) => new(_agent, factionType, FactionOpinionTextType.Long);

        /// <summary>
        /// Recomputed whenever the expanded state or the agent's opinions change, once both have
        /// emitted at least once. When collapsed it emits an empty sequence. When expanded it keeps
        /// only opinions about agents that still exist; opinions on three agents, one of them
        /// removed, yield two view models.
        /// </summary>
        public IObservable<IEnumerable<AgentOpinionViewModel>> AgentOpinionViewModels => _expandCollapseSubController.Expanded
            .CombineLatest(_agent.Opinions.OnOpinionsChangedAsObservable(), (expanded, opinions) =>
                expanded 
                    ? opinions.Agents
                        .Where(pair => _agentService.Exists(pair.Key))
                        .Select(pair =>
                        {
                            // The Exists filter means FindById is only asked for known ids. The
                            // sequence is lazy, so both calls run when the view enumerates it.
                            var agent = _agentService.FindById(pair.Key).Value;
                            return new AgentOpinionViewModel(_perkService, agent, pair.Value);
                        }) 
                    : Enumerable.Empty<AgentOpinionViewModel>()
            );

        public IObservable<bool> DebugLabelVisible => _uiElementService.GetDebugLabelVisible();
        public IObservable<string> DebugLabelContent => _agent.GetDebugLabelContent();
    }
}
