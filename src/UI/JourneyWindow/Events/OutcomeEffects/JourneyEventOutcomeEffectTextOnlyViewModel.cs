/*
 * Adapts a text-only effect result for its label view: Caption is the effect's Text, and the
 * tooltip function rereads its Description on every call.
 */
using System;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects;

namespace RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects {
    // Attribute: Presentation Model
    public class JourneyEventOutcomeEffectTextOnlyViewModel : JourneyEventOutcomeEffectViewModel {
        private readonly IJourneyEventEffectResultTextOnly _effect;

        public JourneyEventOutcomeEffectTextOnlyViewModel(IJourneyEventEffectResultTextOnly effect) {
            _effect = effect;
        }

        public string Caption => _effect.Text;
        public Func<string> Description => () =>_effect.Description;
    }
}
