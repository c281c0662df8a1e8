/*
 * Base type for cost views, each bound to a cost view model.
 */
using JetBrains.Annotations;

namespace RALVALOR.Game.UI.JourneyWindow.Events.Costs {
    public abstract class JourneyEventOptionCostView : View<JourneyEventOptionCostViewModel> {
    }
}
