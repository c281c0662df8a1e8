/*
 * Derives the journey header's text and visibility from a journey and a shared, mutable event
 * index. Every public stream is built on OnChanged, which fires on any journey change or index
 * change and re-reads the journey and index at that moment instead of caching values. An index
 * inside the event list shows that event's title, one-based chapter number and stat changes. Any
 * other index shows the journey status title and chapter, with the reached-home stat changes only
 * for that status. NextEvent and PreviousEvent move the shared index between 0 and MaxEventIndex,
 * and that write makes every stream emit again.
 */
using System;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow
{
    public class JourneyHeaderViewModel
    {
        /// <summary>
        /// Format key for the chapter line, filled with the one-based event number.
        /// </summary>
        private static readonly LocaKey ChapterLocaKey = new LocaKey(TableReferenceId.JourneyEvents, "header.chapter");
        
        private readonly IJourney _journey;
        /// <summary>
        /// Shared with the caller, so index changes made through this property reach other
        /// listeners and changes made by them reach this view model.
        /// </summary>
        private readonly IReactiveProperty<int> _eventIndex;
        
        public JourneyHeaderViewModel(IJourney journey, IReactiveProperty<int> eventIndex)
        {
            _journey = journey;
            _eventIndex = eventIndex;
        }
        
        /// <summary>
        /// Each property access builds a new observable chain; the event's id supplies the title
        /// when an event is shown, otherwise the journey status does.
        /// </summary>
        public IObservable<string> Title => OnChanged
            .Select(_ => EventIsShown
                ? _journey.Events[_eventIndex.Value].Id.ToTitleLocaKey().Localize()
                : _journey.Status.ToTitleLocaKey().Localize());
        
        /// <summary>
        /// Chapter numbers are one-based: index 0 formats as chapter 1, index 2 as chapter 3.
        /// </summary>
        public IObservable<string> Chapter => OnChanged
            .Select(_ => EventIsShown
                ? ChapterLocaKey.Format(_eventIndex.Value+1)
                : _journey.Status.ToChapterLocaKey().Localize());

        public IObservable<bool> StatsChangesVisible => OnChanged
            .Select(_ => StatsChangesAreShown);
        
        public Func<string> StatsChangesFearDescription => () => UIExtensions.FearLabel.ToWhite();
        /// <summary>
        /// Fear is hidden for small changes: 0.4 or -0.3 gives false, while 0.5 or -0.7 gives true.
        /// The Where filter emits nothing while stats are hidden, so the label keeps its last state
        /// behind the hidden group.
        /// </summary>
        public IObservable<bool> StatsChangesFearVisible => OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ =>
            {
                var change = StatsChanges.FearChange;
                return change is >= 0.5f or <= -0.5f;
            });
        /// <summary>
        /// Text is the fear sprite, two spaces, then the change formatted by
        /// ColorizeNegativeIsGood.
        /// </summary>
        public IObservable<string> StatsChangesFear => OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ => Emoticon.Fear.ToSprite() + "  " + StatsChanges.FearChange.ColorizeNegativeIsGood());
        
        public Func<string> StatsChangesDiscontentDescription => () => UIExtensions.DiscontentLabel.ToWhite();
        public IObservable<string> StatsChangesDiscontent => OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ => Emoticon.Discontent.ToSprite() + "  " + StatsChanges.DiscontentChange.ColorizeNegativeIsGood());
        /// <summary>
        /// Discontent uses the same 0.5 magnitude threshold as fear.
        /// </summary>
        public IObservable<bool> StatsChangesDiscontentVisible => OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ =>
            {
                var change = StatsChanges.DiscontentChange;
                return change is >= 0.5f or <= -0.5f;
            });
        
        public Func<string> StatsChangesWoodDescription => () => ResourceType.Wood.ToNameLocaKey().Localize().ToWhite();
        public IObservable<string> StatsChangesResourcesWood => OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ => ResourceType.Wood.LocalizeColorized(StatsChanges.WoodChange));
        /// <summary>
        /// Resources have no threshold: any nonzero wood change, such as -1, shows the label, and
        /// only exactly zero hides it.
        /// </summary>
        public IObservable<bool> StatsChangesResourcesWoodVisible => OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ => StatsChanges.WoodChange != 0);

        public Func<string> StatsChangesFoodDescription => () => ResourceType.Food.ToNameLocaKey().Localize().ToWhite();
        public IObservable<string> StatsChangesResourcesFood => OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ => ResourceType.Food.LocalizeColorized(StatsChanges.FoodChange));
        public IObservable<bool> StatsChangesResourcesFoodVisible=> OnChanged
            .Where(_ => StatsChangesAreShown)
            .Select(_ => StatsChanges.FoodChange != 0);
        
        /// <summary>
        /// Picks the current event's stat changes, or the reached-home totals when the index is
        /// outside the event list; it is read only where StatsChangesAreShown is true.
        /// </summary>
        private JourneyStatsChanges StatsChanges => EventIsShown ? _journey.Events[_eventIndex.Value].StatsChanges : _journey.FinishedReachedHomeStatsChanges;
        
        /// <summary>
        /// True only for an index in [0, Count); both -1 and Count fall back to the journey-status
        /// presentation.
        /// </summary>
        private bool EventIsShown => _eventIndex.Value >= 0 && _eventIndex.Value < _journey.Events.Count;
        /// <summary>
        /// Equals EventIsShown or a FinishedReachedHome status, so a journey where all died shows
        /// no stats once the index is past the last event.
        /// </summary>
        private bool StatsChangesAreShown => EventIsShown || !EventIsShown && _journey.Status == JourneyStatus.FinishedReachedHome; 

        /// <summary>
        /// &amp;&amp; binds tighter than ||: visible when waiting for a decision with at least two
        /// events, or whenever the journey has finished in either way.
        /// </summary>
        public IObservable<bool> NextEventVisible => OnChanged
            .Select(_ => _journey.Status == JourneyStatus.StartedWaitingForDecision && _journey.Events.Count > 1 || _journey.Status is JourneyStatus.FinishedReachedHome or JourneyStatus.FinishedAllDied);
        
        public IObservable<bool> PreviousEventVisible => OnChanged
            .Select(_ => _journey.Status == JourneyStatus.StartedWaitingForDecision && _journey.Events.Count > 1 || _journey.Status is JourneyStatus.FinishedReachedHome or JourneyStatus.FinishedAllDied);
        
        /// <summary>
        /// With 3 events and a finished journey MaxEventIndex is 3, so Next stays enabled at index
        /// 2 to reach the status page; while unfinished the maximum is 2.
        /// </summary>
        public IObservable<bool> NextEventEnabled => OnChanged
            .Select(_ => _eventIndex.Value < MaxEventIndex);
        
        public IObservable<bool> PreviousEventEnabled => OnChanged
            .Select(_ => _eventIndex.Value > 0);
        
        public void NextEvent()
        {
            // The click sound is posted only when the step is allowed, and the increment then
            // triggers OnChanged for every stream.
            if (_eventIndex.Value + 1 <= MaxEventIndex)
            {
                FabricEventManager.PostEvent(FabricEventName.UiToolkitClick);
                _eventIndex.Value++;
            }
        }

        /// <summary>
        /// One slot past the last event is allowed once the journey has finished, for the status
        /// page; with no events and no finish this is -1.
        /// </summary>
        private int MaxEventIndex => _journey.Events.Count - 1 + (_journey.Status is JourneyStatus.FinishedReachedHome or JourneyStatus.FinishedAllDied ? 1 : 0);
        
        public void PreviousEvent()
        {
            // Index 0 is the lower bound, so PreviousEvent never moves to a negative index; an
            // index already below zero is left unchanged.
            if (_eventIndex.Value > 0)
            {
                FabricEventManager.PostEvent(FabricEventName.UiToolkitClick);
                _eventIndex.Value--;
            }
        }

        /// <summary>
        /// Both sources are reduced to Unit, so subscribers only learn that something changed and
        /// then re-read the current state.
        /// </summary>
        private IObservable<Unit> OnChanged => _journey.OnChangedAsObservable().Select(_ => Unit.Default).Merge(_eventIndex.Select(_ => Unit.Default));
    }
}
