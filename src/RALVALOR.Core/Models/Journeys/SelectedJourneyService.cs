using System;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// The journey shown in the journey window; a journey that waits for the player (a choice to make, the explorers
    /// back home or lost) is shown by itself.
    /// </summary>
    public class SelectedJourneyService : ISelectedJourneyService
    {
        private readonly IUIElementService _uiElementService;
        private readonly ReactiveProperty<IJourney> _selected = new();

        public SelectedJourneyService(IUIElementService uiElementService, IJourneyService journeyService)
        {
            _uiElementService = uiElementService;
            journeyService.OnJourneyStatusChangedAsObservable()
                .Where(journey => !journey.IsConcluded && journey.Status is JourneyStatus.StartedWaitingForDecision
                    or JourneyStatus.FinishedReachedHome or JourneyStatus.FinishedAllDied)
                .SmartObserveOnMainThread()
                .Subscribe(Select);
        }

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
