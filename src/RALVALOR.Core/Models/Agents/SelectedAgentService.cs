using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// Follows the <see cref="Tag.Selected"/> of the active members: the last member tagged is the selected one and
    /// the others lose the tag, and its panel is shown. Next and previous go round the active members in their order.
    /// </summary>
    public class SelectedAgentService : ISelectedAgentService
    {
        private readonly IAgentService _agentService;
        private readonly IUIElementService _uiElementService;
        private readonly ReactiveProperty<Optional<Agent>> _selected = new(Optional<Agent>.Empty);

        public SelectedAgentService(IAgentService agentService, IUIElementService uiElementService)
        {
            _agentService = agentService;
            _uiElementService = uiElementService;
            foreach (Agent agent in agentService.ActiveAgents)
            {
                Follow(agent);
            }

            agentService.ActiveAgents.ObserveAdd().Subscribe(added => Follow(added.Value));
            agentService.ActiveAgents.ObserveRemove().Subscribe(removed => Deselect(removed.Value));
        }

        public Optional<Agent> SelectedAgent => _selected.Value;

        public KeyCode SelectNextHotKey => KeyCode.E;

        public KeyCode SelectPreviousHotKey => KeyCode.Q;

        public void SelectNext()
        {
            SelectNeighbour(1);
        }

        public void SelectPrevious()
        {
            SelectNeighbour(-1);
        }

        public IObservable<Optional<Agent>> OnAgentSelectedAsObservable() => _selected;

        private void Follow(Agent agent)
        {
            agent.Tags.OnTagsChangedAObservable()
                .Where(tags => tags.Contains(Tag.Selected))
                .Subscribe(_ => Select(agent));
        }

        private void Select(Agent agent)
        {
            if (SelectedAgent.IsPresent && SelectedAgent.Value == agent)
            {
                return;
            }

            Optional<Agent> previous = SelectedAgent;
            _selected.Value = Optional.Of(agent);
            if (previous.IsPresent)
            {
                previous.Value.Tags.Remove(Tag.Selected);
            }

            agent.Tags.Add(Tag.Selected);
            _uiElementService.ShowUiElement(UIElementId.SelectedAgent);
        }

        private void Deselect(Agent agent)
        {
            if (SelectedAgent.IsPresent && SelectedAgent.Value == agent)
            {
                agent.Tags.Remove(Tag.Selected);
                _selected.Value = Optional<Agent>.Empty;
            }
        }

        private void SelectNeighbour(int direction)
        {
            List<Agent> agents = _agentService.ActiveAgents.Where(agent => !agent.IsDead).ToList();
            if (agents.Count == 0)
            {
                return;
            }

            int index = SelectedAgent.IsPresent ? agents.IndexOf(SelectedAgent.Value) : -1;
            int next = index < 0 ? 0 : (index + direction + agents.Count) % agents.Count;
            Select(agents[next]);
        }
    }
}
