/*
 * Wraps a get-journey-item effect result for its view, giving the gained item's icon class and a
 * tooltip function.
 */
using System;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects.Types.GetJourneyItem;

namespace RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects {
    // Attribute: Presentation Model
    public class JourneyEventOutcomeEffectJourneyItemViewModel : JourneyEventOutcomeEffectViewModel {
        private readonly GetJourneyItemEffectResult _effect;

        public JourneyEventOutcomeEffectJourneyItemViewModel(GetJourneyItemEffectResult effect) {
            _effect = effect;
        }

        public string IconClassName => _effect.Item.ToIconClass();
        /// <summary>
        /// Each call of the function rereads the effect's Description.
        /// </summary>
        public Func<string> Description => () =>_effect.Description;
    }
}
