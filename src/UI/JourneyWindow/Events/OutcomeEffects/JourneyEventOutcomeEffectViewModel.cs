/*
 * Empty base for outcome effect view models, so text-only and journey item effects share one
 * sequence.
 */
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects.Types.GetJourneyItem;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects;

namespace RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects {
    public abstract class JourneyEventOutcomeEffectViewModel {
    }
}
