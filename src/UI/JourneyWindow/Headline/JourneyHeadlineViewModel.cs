/*
 * Builds headline text from the journey's destination, journey number and explored sector count,
 * using keys from the Journey localization table.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.Headline;

public class JourneyHeadlineViewModel
{
    public static readonly LocaKey SectorsUncoveredNameLocaKey =
        new(TableReferenceId.Journey, "headline.sectorsUncoveredName");

    public static readonly LocaKey SectorsUncoveredValueLocaKey =
        new(TableReferenceId.Journey, "headline.sectorsUncoveredValue");

    private readonly IJourney _journey;

    public JourneyHeadlineViewModel(IJourney journey)
    {
        _journey = journey;
    }

    /// <summary>
    /// Recomputed on every journey change from the journey instance the stream emits.
    /// </summary>
    public IObservable<string> Title => _journey.OnChangedAsObservable()
        .Select(journey => journey.Destination.LocalizeHeadline(journey.JourneyNumber));

    public string SectorsUncoveredName => SectorsUncoveredNameLocaKey.Localize();

    /// <summary>
    /// The anonymous object supplies a named sectors argument to the format string. Its value is
    /// read when the property is read and is not observed afterwards.
    /// </summary>
    public string SectorsUncoveredValue => SectorsUncoveredValueLocaKey.Format(new
    {
        sectors = _journey.SectorsExplored
    });
}
