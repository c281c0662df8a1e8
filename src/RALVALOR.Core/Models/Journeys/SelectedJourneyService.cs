using System;
using RALVALOR.Core.UI;
using UniRx;

namespace RALVALOR.Core.Models.Journeys
{
    public class SelectedJourneyService : ISelectedJourneyService
    {
        private readonly IUIElementService _uiElementService;
        private readonly ReactiveProperty<IJourney> _selected = new();

        public SelectedJourneyService(IUIElementService uiElementService)
        {
            _uiElementService = uiElementService;
        }

        public IJourney Selected => _selected.Value;

        public void Select(IJourney journey)
        {
            _selected.Value = journey;
            _uiElementService.ShowUiElement(UIElementId.JourneyWindow);
        }

        public IObservable<IJourney> OnJourneySelectedAsObservable()
        {
            return _selected;
        }
    }
}
