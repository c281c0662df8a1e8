/*
 * Wraps a lose-random-journey-item cost result for its view, giving the lost item's icon class and
 * a tooltip function.
 */
using System;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs.LoseRandomJourneyItem;

namespace RALVALOR.Game.UI.JourneyWindow.Events.Costs {
    // Attribute: Presentation Model
    public class JourneyEventOptionCostJourneyItemViewModel : JourneyEventOptionCostViewModel {
        private readonly LoseRandomJourneyItemCostResult _cost;

        public JourneyEventOptionCostJourneyItemViewModel(LoseRandomJourneyItemCostResult cost) {
            _cost = cost;
        }

        public string IconClassName => _cost.Item.ToIconClass();
        /// <summary>
        /// The function reads the cost's Description each time it is called, not once at
        /// construction.
        /// </summary>
        public Func<string> Description => () =>_cost.Description;
    }
}
