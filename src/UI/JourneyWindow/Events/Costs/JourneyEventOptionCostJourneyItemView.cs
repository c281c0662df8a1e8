/*
 * Shows the cost of losing a random journey item as one element that holds a child with the
 * icon-delete class. The item's icon class and its tooltip are added when a view model is bound.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Events.Costs {
    public class JourneyEventOptionCostJourneyItemView : JourneyEventOptionCostView {
        private readonly VisualElement _journeyItem;

        public JourneyEventOptionCostJourneyItemView() {
            _journeyItem = new VisualElement {
                name = "cost"
            };
            _journeyItem.AddToClassList("cost");
            _journeyItem.AddToClassList("cost-journey-item");

            var iconIsBroken = new VisualElement {
                name = "icon-delete"
            };
            iconIsBroken.AddToClassList("icon-delete");
            
            _journeyItem.Add(iconIsBroken);
            
            TemplateRoot = _journeyItem;
        }

        // Attribute: Presentation Model
        // Channel: Bindings
        public override IDisposable Bind(JourneyEventOptionCostViewModel viewModel) {
            // The cast accepts only the journey item cost view model; any other cost view model
            // throws InvalidCastException, so each view must be paired with its matching view
            // model type.
            JourneyEventOptionCostJourneyItemViewModel journeyItemViewModel = (JourneyEventOptionCostJourneyItemViewModel) viewModel;
            _journeyItem.BindTooltip(journeyItemViewModel.Description);
            _journeyItem.AddToClassList(journeyItemViewModel.IconClassName);
            return this;
        }
    }
}
