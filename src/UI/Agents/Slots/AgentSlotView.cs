/*
 * Shows a filled agent slot with portrait, name, perks and live fear and discontent values. A left
 * click on the root runs the change callback and a right click runs the clear callback. Both
 * callbacks come from the view model's creator, which decides what changing or clearing a slot
 * means.
 */
using RALVALOR.Core.Models.Perks.Services;
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Agents.Slots
{
    public class AgentSlotView : View<AgentSlotViewModel>
    {
        [Q("root")] private VisualElement _root = null!;
        [Q("agent-portrait")] private VisualElement _agentPortrait = null!;
        /// <summary>
        /// These elements sit inside the "name-plate" element, as the dotted Q paths show.
        /// </summary>
        [Q("name-plate.agent-name")] private Label _nameLabel = null!;
        [Q("name-plate.agent-perks")] private VisualElement _perks = null!;
        [Q("name-plate.discontent-value")] private Label _discontentValueLabel = null!;
        [Q("name-plate.fear-value")] private Label _fearValueLabel = null!;

        public override IDisposable Bind(AgentSlotViewModel viewModel)
        {
            // Left click asks to change the agent in this slot and right click asks to empty it;
            // the view model only forwards both to its callbacks.
            _root.BindLeftClick(viewModel.ChangeSlot).AddTo(this);
            _root.BindRightClick(viewModel.ClearSlot).AddTo(this);
            
            _agentPortrait.As<AgentPortraitView>().Bind(viewModel.PortraitViewModel).AddTo(this);
            _nameLabel.text = viewModel.Name;
            
            // Perk icons are rebuilt from the agent's perk stream with a new PerkIconView for each
            // entry.
            _perks.Bind(viewModel.PerkViewModels, () => new PerkIconView()).AddTo(this);
            
            _discontentValueLabel.Bind(viewModel.DiscontentValue).AddTo(this);
            _fearValueLabel.Bind(viewModel.FearValue).AddTo(this);
            return this;
        }
    }
    
    public class AgentSlotViewModel
    {
        private readonly Agent _agent;
        private readonly IPerkService _perkService;
        private readonly Action _changeAction;
        private readonly Action _clearAction;

        public AgentSlotViewModel(
            Agent agent,
            IPerkService perkService,
            Action changeAction,
            Action clearAction)
        {
            _agent = agent;
            _perkService = perkService;
            _changeAction = changeAction;
            _clearAction = clearAction;
        }

        /// <summary>
        /// A new portrait view model is created on each read.
        /// </summary>
        public AgentPortraitViewModel PortraitViewModel => new(_agent);

        public string Name => _agent.Name;
        
        /// <summary>
        /// The perk service is held only to build these icon view models.
        /// </summary>
        public IObservable<IEnumerable<PerkIconViewModel>> PerkViewModels => _agent.GetPerkViewModels(_perkService);

        public IObservable<string> FearValue => _agent.GetFearValue();
        public IObservable<string> DiscontentValue => _agent.GetDiscontentValue();

        /// <summary>
        /// Both calls run the stored actions and do nothing else.
        /// </summary>
        public void ChangeSlot() => _changeAction();
        public void ClearSlot() => _clearAction();
    }
}
