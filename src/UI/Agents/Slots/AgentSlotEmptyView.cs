/*
 * Shows an empty agent slot. A left click on the template root posts the SelectAgentForSlot sound
 * event and then runs the callback given when the view model was created.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Agents.Slots
{
    public class AgentSlotEmptyView : View<AgentSlotEmptyViewModel>
    {
        /// <summary>
        /// Despite its name, this is the template root, so the whole empty slot is clickable.
        /// </summary>
        [Q("root")]
        private VisualElement _selectButton = null!;

        public override IDisposable Bind(AgentSlotEmptyViewModel viewModel)
        {
            _selectButton.BindLeftClick(viewModel.Select).AddTo(this);
            return this;
        }
    }

    public class AgentSlotEmptyViewModel
    {
        private readonly Action _selectAction;

        public AgentSlotEmptyViewModel(Action selectAction)
        {
            _selectAction = selectAction;
        }

        public void Select()
        {
            // The sound is posted before the callback runs.
            FabricEventManager.PostEvent(FabricEventName.SelectAgentForSlot);
            _selectAction();
        }
    }
}
