/*
 * Switches the selected-building panel from its main section to the agent-selection section and
 * fills it. The section has a back button, a list of candidate rows and, when an agent is being
 * replaced, one extra row showing that agent. Every row is a SelectAgentRowView made by the
 * injected factory and bound to a SelectAgentRowViewModel. All subscriptions are added to this
 * view, so disposing it ends the list binding and the replaced-agent row as well.
 */
using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SelectedBuilding.SelectAgent
{
    public class SelectAgentView : View<SelectAgentViewModel>
    {
        [Inject] private ViewFactory<SelectAgentRowView> _selectAgentRowViewFactory;

        private VisualElement _main;
        private VisualElement _selectAgent;
        private Button _backButton;
        private VisualElement _agentRows;
        private VisualElement _agentToReplace;

        protected override void Initialize()
        {
            _main = TemplateRoot.Q("main");
            _selectAgent = TemplateRoot.Q("select-agent");
            _backButton = _selectAgent.Q<Button>("back");
            _agentRows = _selectAgent.Q("agent-rows");
            _agentToReplace = _selectAgent.Q("agent-to-replace");
        }

        public override IDisposable Bind(SelectAgentViewModel viewModel)
        {
            _main.SetDisplay(false);
            _selectAgent.SetDisplay(true);

            // Removes row elements left from an earlier binding before the list binding adds new
            // ones.
            _agentRows.Clear();

            _backButton
                .Bind(viewModel.Back)
                .AddTo(this);
            _agentRows
                .Bind(viewModel.SelectAgentRowViewModels, _selectAgentRowViewFactory.Create)
                .AddTo(this);

            // The replaced-agent slot is hidden unless a replacement is under way.
            _agentToReplace.SetDisplay(viewModel.AgentIsReplaced);
            if (viewModel.AgentIsReplaced)
            {
                // Clearing first keeps exactly one row in the slot when Bind runs again.
                _agentToReplace.Clear();
                var view = _selectAgentRowViewFactory.Create();
                view
                    .Bind(viewModel.AgentToReplaceViewModel)
                    .AddTo(this);
                _agentToReplace.Add(view);
            }

            return this;
        }
    }
}
