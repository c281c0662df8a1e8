/*
 * Shows an outcome effect that grants a journey item as an element with no text, styled by the
 * item's icon class and given a tooltip on Bind.
 */
using System;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Game.Util.UiToolkit;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects {
    public class JourneyEventOutcomeEffectJourneyItemView : JourneyEventOutcomeEffectView {
        private readonly VisualElement _journeyItem;

        public JourneyEventOutcomeEffectJourneyItemView() {
            _journeyItem = new VisualElement {
                name = "outcome-effect"
            };
            _journeyItem.AddToClassList("outcome-effect");
            _journeyItem.AddToClassList("outcome-effect-journey-item");
            
            TemplateRoot = _journeyItem;
        }

        // Attribute: Presentation Model
        // Channel: Bindings
        public override IDisposable Bind(JourneyEventOutcomeEffectViewModel viewModel) {
            // The cast throws for any view model other than the journey item effect one. The icon
            // class joins the two classes set in the constructor.
            JourneyEventOutcomeEffectJourneyItemViewModel journeyItemViewModel = (JourneyEventOutcomeEffectJourneyItemViewModel) viewModel;
            _journeyItem.BindTooltip(journeyItemViewModel.Description);
            _journeyItem.AddToClassList(journeyItemViewModel.IconClassName);
            return this;
        }
    }
}
