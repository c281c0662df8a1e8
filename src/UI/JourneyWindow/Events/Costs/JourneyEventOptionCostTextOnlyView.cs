/*
 * Shows a text-only cost as one label whose text and tooltip come from the bound view model.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Events.Costs {
    public class JourneyEventOptionCostTextOnlyView : JourneyEventOptionCostView {
        private readonly Label _label;

        public JourneyEventOptionCostTextOnlyView() {
            _label = new Label {
                name = "cost",
            };
            _label.AddToClassList("cost");
            _label.AddToClassList("cost-text-only");
            
            TemplateRoot = _label;
        }

        public override IDisposable Bind(JourneyEventOptionCostViewModel viewModel) {
            // Only the text-only cost view model is accepted; any other subtype makes the cast
            // throw. The caption is copied once per Bind, while the tooltip text is read through a
            // function.
            JourneyEventOptionCostTextOnlyViewModel textOnlyEffectViewModel = (JourneyEventOptionCostTextOnlyViewModel) viewModel;
            _label.text = textOnlyEffectViewModel.Caption;
            _label.BindTooltip(textOnlyEffectViewModel.Description);
            return this;
        }
    }
}
