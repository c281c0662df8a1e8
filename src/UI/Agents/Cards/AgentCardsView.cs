/*
 * Drives the agent-card panel used to pick an agent. AgentCardsView shows or hides the whole
 * template from the view model's Visible stream, which mirrors the selection controller's Enabled
 * flag. It rebuilds one AgentCardView per card view model through the injected factory. Each
 * AgentCardViewModel wraps one Agent and exposes its name, status, perks, fear, discontent and,
 * for extended card types, per-faction opinions. Clicking a card runs Select, which checks an
 * optional predicate, toggles Selected, plays a sound and runs the caller's action. Closing plays
 * a sound and cancels the selection on the shared controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Agents.FactionOpinions;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Agents.Cards
{
    public class AgentCardsView : View<AgentCardsViewModel>
    {
        /// <summary>
        /// Creates and binds one AgentCardView for each item emitted by AgentCardViewModels.
        /// </summary>
        [Inject] private ViewFactory<AgentCardView> _agentCardViewFactory = null!;
        
        [Q("agent-cards-close")] private Button _closeButton = null!;
        [Q("agent-cards-container")] private VisualElement _agentCardsContainer = null!;

        public override IDisposable Bind(AgentCardsViewModel viewModel)
        {
            TemplateRoot.BindDisplay(viewModel.Visible).AddTo(this);
            _closeButton.Bind(viewModel.Close).AddTo(this);
            // The container is emptied first so that cards left from an earlier Bind do not stay
            // next to the new ones.
            _agentCardsContainer.Clear();
            _agentCardsContainer.Bind(viewModel.AgentCardViewModels, _agentCardViewFactory.Create).AddTo(this);
            return this;
        }
    }

    /// <summary>
    /// Subclasses supply the card list; this base class keeps the services and the controller that
    /// open and close the panel.
    /// </summary>
    public abstract class AgentCardsViewModel
    {
        protected readonly IAgentService AgentService;
        protected readonly IPerkService PerkService;
        protected readonly AgentSelectionSubController AgentSelectionSubController;

        protected AgentCardsViewModel(IAgentService agentService, IPerkService perkService, AgentSelectionSubController agentSelectionSubController)
        {
            AgentService = agentService;
            PerkService = perkService;
            AgentSelectionSubController = agentSelectionSubController;
        }

        /// <summary>
        /// True while the controller is in selection or replacement mode, so the panel is only
        /// displayed during a selection.
        /// </summary>
        public IObservable<bool> Visible => AgentSelectionSubController.Enabled;
        public abstract IObservable<IEnumerable<AgentCardViewModel>> AgentCardViewModels { get; }

        public void Close()
        {
            // The close sound is posted before cancelling, and cancelling clears any agent marked
            // for replacement, so the next StartSelection does not reuse it.
            FabricEventManager.PostEvent(FabricEventName.CloseCardDetails);
            AgentSelectionSubController.CancelSelection();
        }
    }

    /// <summary>
    /// Fields are resolved by the Q attribute paths; dotted paths such as "agent-fear.fear-value"
    /// name an element nested inside another named element.
    /// </summary>
    public class AgentCardView : View<AgentCardViewModel>
    {
        [Q("root")] private VisualElement _root = null!;
        [Q("agent-card-details")] private VisualElement _agentCardDetails = null!;
        [Q("agent-name")] private Label _nameLabel = null!;
        [Q("agent-status")] private Label _statusLabel = null!;
        [Q("agent-portrait")] private VisualElement _portrait = null!;
        [Q("agent-perks")] private VisualElement _perks = null!;
        [Q("agent-fear")] private VisualElement _fearContainer = null!;
        [Q("agent-fear.fear-label")] private Label _fearLabelLabel = null!;
        [Q("agent-fear.fear-value")] private Label _fearValue = null!;
        [Q("agent-discontent")] private VisualElement _discontentContainer = null!;
        [Q("agent-discontent.discontent-label")] private Label _discontentLabelLabel = null!;
        [Q("agent-discontent.discontent-value")] private Label _discontentValue = null!;
        [Q("agent-factions.faction-protection")] private VisualElement _factionProtection = null!;
        [Q("agent-factions.faction-improvement")] private VisualElement _factionImprovement = null!;
        [Q("agent-factions.faction-freedom")] private VisualElement _factionFreedom = null!;
        [Q("agent-factions.faction-control")] private VisualElement _factionControl = null!;
        [Q("agent-factions.faction-green-faith")] private VisualElement _factionGreenFaith = null!;
        [Q("agent-factions.faction-yellow-faith")] private VisualElement _factionYellowFaith = null!;
        
        public override IDisposable Bind(AgentCardViewModel viewModel)
        {
            // Every AgentCardType class name is removed before the current one is added, so an
            // element rebound with a different card type keeps exactly one type class.
            _root.RemoveFromClassList(viewModel.TypeClassNames);
            _root.AddToClassList(viewModel.TypeClassName);
            
            // Only the details area reacts to clicks, not the whole card root.
            _agentCardDetails.BindLeftClick(viewModel.Select).AddTo(this);

            _portrait.As<AgentPortraitView>().Bind(viewModel.PortraitViewModel).AddTo(this);
            _nameLabel.text = viewModel.Name;
            _statusLabel.Bind(viewModel.Status).AddTo(this);
            _perks.Bind(viewModel.PerkViewModels, () => new PerkIconView()).AddTo(this);
            
            _fearContainer.BindTooltip(viewModel.FearDescription).AddTo(this);
            _fearLabelLabel.text = viewModel.FearLabel;
            _fearValue.Bind(viewModel.FearValue).AddTo(this);
            
            _discontentContainer.BindTooltip(viewModel.DiscontentDescription).AddTo(this);
            _discontentLabelLabel.text = viewModel.DiscontentLabel;
            _discontentValue.Bind(viewModel.DiscontentValue).AddTo(this);

            // Faction opinion elements are bound only for Extended and ExtendedCompact cards; for
            // other types they are left unbound.
            if (viewModel.HasFactionOpinions)
            {
                _factionProtection.As<FactionOpinionView>().Bind(viewModel.GetFactionOpinionViewModel(FactionType.Protection)).AddTo(this);
                _factionImprovement.As<FactionOpinionView>().Bind(viewModel.GetFactionOpinionViewModel(FactionType.Improvement)).AddTo(this);
                _factionFreedom.As<FactionOpinionView>().Bind(viewModel.GetFactionOpinionViewModel(FactionType.Freedom)).AddTo(this);
                _factionControl.As<FactionOpinionView>().Bind(viewModel.GetFactionOpinionViewModel(FactionType.Control)).AddTo(this);
                _factionGreenFaith.As<FactionOpinionView>().Bind(viewModel.GetFactionOpinionViewModel(FactionType.GreenFaith)).AddTo(this);
                _factionYellowFaith.As<FactionOpinionView>().Bind(viewModel.GetFactionOpinionViewModel(FactionType.YellowFaith)).AddTo(this);
            }

            return this;
        }
    }
    
    public class AgentCardViewModel
    {
        private readonly IPerkService _perkService;
        private readonly Action? _selectAction;
        /// <summary>
        /// When null, every click is accepted; when set, it can veto a click before any state
        /// changes.
        /// </summary>
        private readonly Predicate<AgentCardViewModel>? _canBeSelected;
        private readonly AgentCardType _type;
        
        /// <summary>
        /// Toggled by Select, so clicking an accepted card twice returns it to false.
        /// </summary>
        public IReactiveProperty<bool> Selected { get; } = new BoolReactiveProperty();

        /// <summary>
        /// Only the perk service and agent are required; with no action or predicate, Select just
        /// toggles Selected and plays the popup sound.
        /// </summary>
        public AgentCardViewModel(
            IPerkService perkService,
            Agent agent,
            Action? selectAction = null,
            Predicate<AgentCardViewModel>? canBeSelected = null,
            AgentCardType type = AgentCardType.Regular)
        {
            _perkService = perkService;
            Agent = agent;
            _selectAction = selectAction;
            _canBeSelected = canBeSelected;
            _type = type;
        }

        public Agent Agent { get; }

        public string Name => Agent.Name;
        
        public string TypeClassName => _type.ToKebabCase();
        /// <summary>
        /// Lists the class for every AgentCardType value, which Bind uses to strip stale type
        /// classes.
        /// </summary>
        public IEnumerable<string> TypeClassNames => Enums.GetValues<AgentCardType>().Select(type => type.ToKebabCase());
        
        public void Select()
        {
            // A rejected click returns here with no toggle, no sound and no action call.
            if (_canBeSelected is { } && !_canBeSelected(this))
            {
                return;
            }
                        
            // The flag flips before the select action runs, so the action already sees the new
            // Selected value.
            Selected.Value = !Selected.Value;
            
            FabricEventManager.PostEvent(FabricEventName.CardPopup);
            _selectAction?.Invoke();
        }

        public IObservable<string> Status => Agent.GetStatus();
        
        public IObservable<IEnumerable<PerkIconViewModel>> PerkViewModels => Agent.GetPerkViewModels(_perkService);
        
        /// <summary>
        /// A new portrait view model is created on each read.
        /// </summary>
        public AgentPortraitViewModel PortraitViewModel => new(Agent);

        public string FearLabel => UIExtensions.FearLabel.ToAllcaps();
        public IObservable<string> FearValue => Agent.GetFearValue();
        public IObservable<Func<string>> FearDescription => Agent.GetFearDescription();
        
        public string DiscontentLabel => UIExtensions.DiscontentLabel.ToAllcaps();
        public IObservable<string> DiscontentValue => Agent.GetDiscontentValue();
        public IObservable<Func<string>> DiscontentDescription => Agent.GetDiscontentDescription();
        
        /// <summary>
        /// Card types other than Extended and ExtendedCompact show no faction opinions.
        /// </summary>
        public bool HasFactionOpinions => _type is AgentCardType.Extended or AgentCardType.ExtendedCompact;
        
        /// <summary>
        /// Each call returns a new view model that uses the short text form, which shows only the
        /// number.
        /// </summary>
        public FactionOpinionViewModel GetFactionOpinionViewModel(FactionType factionType) => new(Agent, factionType, FactionOpinionTextType.Short);
    }
}
