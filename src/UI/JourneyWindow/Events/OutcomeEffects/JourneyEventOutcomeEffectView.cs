/*
 * Base type for outcome effect views, bound to outcome effect view models.
 */
using JetBrains.Annotations;

namespace RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects {
    public abstract class JourneyEventOutcomeEffectView : View<JourneyEventOutcomeEffectViewModel> {
    }
}
