/*
 * Builds a single named toggle as the whole view and binds it to a view model. The toggle's
 * checked state follows the model's Enabled stream, and user changes are sent to the model's
 * Toggle method.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using static RALVALOR.Game.Util.UiToolkit.Extensions.UiToolkitBindingExtensions;

namespace RALVALOR.Game.UI.CheatWindow
{
    public class AgentAugmentationAndBodyReplacementsView : View<AgentAugmentationAndBodyReplacementsViewModel>
    {
        private readonly Toggle _toggle;
        
        public AgentAugmentationAndBodyReplacementsView()
        {
            _toggle = new Toggle
            {
                name = "agent-augmentations-and-body-replacement"
            };
            _toggle.AddToClassList("agent-augmentations-and-body-replacement");
            // The toggle itself is the template root, so no other element is queried for this
            // view.
            TemplateRoot = _toggle;
        }
        
        public override IDisposable Bind(AgentAugmentationAndBodyReplacementsViewModel viewModel)
        {
            _toggle.text = viewModel.ToggleText;
            // Registered with this view through AddTo, so the binding's lifetime follows the
            // disposable that Bind returns.
            _toggle.Bind(viewModel.Enabled, viewModel.Toggle).AddTo(this);
            return this;
        }
    }
}
