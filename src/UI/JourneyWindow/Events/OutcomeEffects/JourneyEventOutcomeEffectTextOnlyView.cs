/*
 * Shows a text-only outcome effect as one label whose text and tooltip come from the bound view
 * model.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects {
    public class JourneyEventOutcomeEffectTextOnlyView : JourneyEventOutcomeEffectView {
        private readonly Label _label;

        public JourneyEventOutcomeEffectTextOnlyView() {
            _label = new Label {
                name = "outcome-effect",
            };
            _label.AddToClassList("outcome-effect");
            _label.AddToClassList("outcome-effect-text-only");
            
            TemplateRoot = _label;
        }

        public override IDisposable Bind(JourneyEventOutcomeEffectViewModel viewModel) {
            // Any other effect view model makes the cast throw. The label text is copied once per
            // Bind, while the tooltip reads its text through a function.
            JourneyEventOutcomeEffectTextOnlyViewModel textOnlyEffectViewModel = (JourneyEventOutcomeEffectTextOnlyViewModel) viewModel;
            _label.text = textOnlyEffectViewModel.Caption;
            _label.BindTooltip(textOnlyEffectViewModel.Description);
            return this;
        }
    }
}
