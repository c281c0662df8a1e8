/*
 * Adapts a text-only cost result for its label view: the caption is its Text, and the tooltip
 * function rereads its Description whenever it is called.
 */
using System;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs;

namespace RALVALOR.Game.UI.JourneyWindow.Events.Costs {
    // Attribute: Presentation Model
    public class JourneyEventOptionCostTextOnlyViewModel : JourneyEventOptionCostViewModel {
        private readonly IJourneyEventOptionCostResultTextOnly _cost;

        public JourneyEventOptionCostTextOnlyViewModel(IJourneyEventOptionCostResultTextOnly cost) {
            _cost = cost;
        }

        public string Caption => _cost.Text;
        public Func<string> Description => () =>_cost.Description;
    }
}
