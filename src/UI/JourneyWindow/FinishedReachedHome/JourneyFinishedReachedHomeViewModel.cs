/*
 * Supplies the reached-home end screen with text from the ReachedHome status keys, and ties the
 * button's visibility to the journey's concluded flag.
 */
using System;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.FinishedReachedHome;

public class JourneyFinishedReachedHomeViewModel
{
    private readonly IJourney _journey;

    public JourneyFinishedReachedHomeViewModel(IJourney journey)
    {
        _journey = journey;
    }

    public string Description => JourneyStatus.ReachedHome.ToDescriptionLocaKey().Localize();

    public string ConcludeButtonLabel => JourneyStatus.ReachedHome.ToActionLocaKey().Localize().ToAllcaps();

    public IObservable<bool> ConcludeButtonIsVisible =>
        _journey.OnChangedAsObservable().Select(_ => !_journey.IsConcluded);

    public void Conclude()
    {
        if (!_journey.IsConcluded)
        {
            FabricEventManager.PostEvent(FabricEventName.ConfirmClick);
            // Unlike the all-dead screen, this only prepares the journey for conclusion and leaves
            // the window open. The button stays visible until the journey reports itself
            // concluded.
            _journey.PrepareForConclusion();
        }
    }
}
