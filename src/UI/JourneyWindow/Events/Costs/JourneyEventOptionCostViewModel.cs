/*
 * Empty base for cost view models, so one sequence can hold both kinds of cost.
 */
using RALVALOR.Core.Models.Journeys.Events.Options.Costs.LoseRandomJourneyItem;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs;

namespace RALVALOR.Game.UI.JourneyWindow.Events.Costs {
    public abstract class JourneyEventOptionCostViewModel {
    }
}
