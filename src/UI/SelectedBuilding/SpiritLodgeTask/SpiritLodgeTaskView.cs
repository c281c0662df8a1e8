/*
 * Shows a localized task description only for ritual buildings and hides the root for all others.
 * The text is set once at bind time.
 */
using System;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.SpiritLodgeTask
{
    public class SpiritLodgeTaskView : View<SpiritLodgeTaskViewModel>
    {
        [Q("spirit-lodge-task-description")]
        Label _spiritLodgeTaskDescriptionLabel;

        public override IDisposable Bind(SpiritLodgeTaskViewModel viewModel)
        {
            TemplateRoot.SetDisplay(viewModel.HasSpiritLodgeTask);
            if (viewModel.HasSpiritLodgeTask)
            {
                _spiritLodgeTaskDescriptionLabel.text = viewModel.SpiritLodgeTaskDescription;
            }

            return this;
        }
    }
}
