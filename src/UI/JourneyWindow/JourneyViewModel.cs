/*
 * Turns one journey into the observables and child view models that the journey window binds to. A
 * reactive event index records which page is on screen: -1 means no event, 0 to Count-1 means that
 * event, and Count means the final outcome page. Most streams fire on CurrentViewChanged (a
 * journey change or an index change) or on an event status change. They rebuild their result from
 * the journey's current state rather than from what was emitted. Event view models move the index
 * forward through a callback. That change then flows into the status class names, the background,
 * the agents stage and the header, which shares the same index property. Child view model
 * properties create a new instance on every read.
 */
using System;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.UI;
using RALVALOR.Game.UI.AgentsStage;
using RALVALOR.Game.UI.Agents.Slots;
using RALVALOR.Game.UI.Backgrounds;
using RALVALOR.Game.UI.JourneyWindow.Events;
using RALVALOR.Game.UI.JourneyWindow.Explorers;
using RALVALOR.Game.UI.JourneyWindow.FinishedAllDied;
using RALVALOR.Game.UI.JourneyWindow.FinishedReachedHome;
using RALVALOR.Game.UI.JourneyWindow.Headline;
using RALVALOR.Game.UI.JourneyWindow.Inventory;
using RALVALOR.Game.UI.JourneyWindow.Loadout;
using RALVALOR.Game.UI.JourneyWindow.RewardsSplash;
using RALVALOR.Game.UI.JourneyWindow.Started;
using RALVALOR.Game.UI.JourneyWindow.Stats;
using UniRx;
using UnityEngine.UIElements;
using Observable = UniRx.Observable;
using static UniRx.Observable;

namespace RALVALOR.Game.UI.JourneyWindow
{
    public class JourneyViewModel
    {
        private static readonly LocaKey InventoryGlobalResourceTitleLocaKey = new LocaKey(TableReferenceId.JourneyWindow, $"inventory.globalResources.title");
        private static readonly LocaKey InventoryTitleLocaKey = new LocaKey(TableReferenceId.JourneyWindow, $"inventory.title");
        
        private readonly IAgentService _agentService;
        private readonly IPerkService _perkService;
        private readonly IJourney _journey;
        private readonly ExplorerSelectionSubController _explorerSelectionSubController;
        private readonly IUIElementService _uiElementService;

        /// <summary>
        /// The page currently shown. InitializeEventIndex sets it, the callback given to each
        /// JourneyEventViewModel increments it, and JourneyHeaderViewModel receives the same
        /// property, so both see every page change.
        /// </summary>
        private readonly IReactiveProperty<int> _eventIndex = new IntReactiveProperty();
        
        public string InventoryTitle => InventoryTitleLocaKey.Localize();
        public string InventoryGlobalResourceTitle => InventoryGlobalResourceTitleLocaKey.Localize();
        
        public JourneyViewModel(
            IAgentService agentService, 
            IPerkService perkService, 
            IJourney journey,
            ExplorerSelectionSubController explorerSelectionSubController,
            IUIElementService uiElementService
        )
        {
            _agentService = agentService;
            _perkService = perkService;
            _journey = journey;
            _explorerSelectionSubController = explorerSelectionSubController;
            _uiElementService = uiElementService;
            
            // This runs in the constructor, so the index already holds its starting value before
            // any of the streams below are subscribed and read it.
            InitializeEventIndex();
        }
        
        public AgentSlotsViewModel AgentSlotsViewModel => new ExplorerSlotsViewModel(
            _agentService,
            _perkService,
            _journey,
            _explorerSelectionSubController
        );

        /// <summary>
        /// While the index points at an existing event, the class reports ShowingEvent whatever the
        /// journey status is. For example, with 3 events, index 1 reports ShowingEvent, and index 3
        /// falls back to _journey.Status.
        /// </summary>
        public IObservable<string> StatusClassName => CurrentViewChanged
            .Select(_ =>
            {
                var currentStatus = _journey.Status;
                if (_eventIndex.Value >= 0 && _eventIndex.Value < _journey.Events.Count)
                {
                    currentStatus = JourneyStatus.ShowingEvent;
                }
                
                return $"journey-status-{currentStatus.ToKebabCase(permitDigits: true)}";  
            });
        /// <summary>
        /// Emits a class name together with a flag on each journey change, so the view can add or
        /// remove the "concluded" class.
        /// </summary>
        public IObservable<Tuple<string, bool>> ConcludedClassName => _journey
            .OnChangedAsObservable()
            .Select(_ => Tuple.Create("concluded", _journey.IsConcluded));
        
        /// <summary>
        /// Only the last event page, or any page after it, shows the journey's LatestEventStatus;
        /// earlier pages always show Passed. For example, with 4 events, index 2 gives Passed and
        /// index 3 gives LatestEventStatus. Index changes are merged in so the class also updates
        /// when paging, not only when the status changes.
        /// </summary>
        public IObservable<string> EventStatusClassName => _journey.OnEventStatusChangedAsObservable().Merge(
                _eventIndex.Select(_ => Unit.Default)
            )
            .Select(_ => _eventIndex.Value >= _journey.Events.Count-1 
                ? _journey.LatestEventStatus 
                : JourneyEventStatus.Passed
            )
            .Select(status => $"journey-event-status-{status.ToKebabCase(permitDigits: true)}");

        /// <summary>
        /// Before the start, the journey inventory is paired with CenterAccountInventory and
        /// mark-taking is on. In every later status it is paired with RewardsInventory and
        /// mark-taking is off. Any status not listed throws ArgumentOutOfRangeException.
        /// </summary>
        public IObservable<JourneyInventoryViewModel> JourneyInventorySlotsViewModel => _journey
            .OnChangedAsObservable()
            .Select(journey => journey.Status switch
            {
                JourneyStatus.ToBeStarted => new JourneyInventoryViewModel(
                    journey.Inventory, 
                    journey.CenterAccountInventory, 
                    isInventoryTransfer: true,
                    isAllowAddNewItems: true,
                    isMarkTakingEnabled: true
                ),
                JourneyStatus.Started => new JourneyInventoryViewModel(
                    journey.Inventory,
                    journey.RewardsInventory,
                    isInventoryTransfer: true,
                    isAllowAddNewItems: true,
                    isMarkTakingEnabled: false
                ),
                JourneyStatus.ShowingEvent => new JourneyInventoryViewModel(
                    journey.Inventory,
                    journey.RewardsInventory,
                    isInventoryTransfer: true,
                    isAllowAddNewItems: true,
                    isMarkTakingEnabled: false
                ),
                JourneyStatus.FinishedReachedHome => new JourneyInventoryViewModel(
                    journey.Inventory,
                    journey.RewardsInventory,
                    isInventoryTransfer: true,
                    isAllowAddNewItems: true,
                    isMarkTakingEnabled: false
                ),
                JourneyStatus.FinishedAllDied => new JourneyInventoryViewModel(
                    journey.Inventory,
                    journey.RewardsInventory,
                    isInventoryTransfer: true,
                    isAllowAddNewItems: true,
                    isMarkTakingEnabled: false
                ),
                _ => throw new ArgumentOutOfRangeException()
            });

        /// <summary>
        /// Transfer between the center account and the journey inventory is enabled only while the
        /// journey is ToBeStarted.
        /// </summary>
        public IObservable<JourneyInventoryViewModel> CenterAccountInventoryViewModel 
            => _journey.OnChangedAsObservable().Select(journey => new JourneyInventoryViewModel(
                journey.CenterAccountInventory, 
                journey.Inventory, 
                isInventoryTransfer: journey.Status == JourneyStatus.ToBeStarted,
                isAllowAddNewItems: true,
                isMarkTakingEnabled: true
            ));
        
        /// <summary>
        /// New items can't be added to the rewards here, and transfer into the journey inventory is
        /// enabled only while the status is ShowingEvent.
        /// </summary>
        public IObservable<JourneyRewardsInventoryViewModel> RewardsInventoryViewModel => _journey
            .OnChangedAsObservable()
            .Select(journey => new JourneyRewardsInventoryViewModel(
                journey.RewardsInventory, 
                journey.Inventory,
                isInventoryTransfer: journey.Status == JourneyStatus.ShowingEvent,
                isAllowAddNewItems: false,
                isMarkTakingEnabled: true
            ));

        public JourneyStatsViewModel StatsViewModel => new(_journey.Explorers);

        public JourneyLoadoutViewModel JourneyLoadoutViewModel => new(_journey);
        
        public JourneyHeadlineViewModel HeadlineViewModel => new(_journey);
        public JourneyHeaderViewModel HeaderViewModel => new JourneyHeaderViewModel(_journey, _eventIndex);

        public BackgroundViewModel BackgroundViewModel => new(BackgroundIdChanged);
        /// <summary>
        /// A new stage is built only when the background id differs from the previous one. Each
        /// stage gets the stream of current registrants from the explorers' registration.
        /// </summary>
        public IObservable<AgentsStageViewModel> AgentsStageViewModel => BackgroundIdChanged
            .DistinctUntilChanged()
            .Select(backgroundId => new AgentsStageViewModel(
                _journey.Explorers.Registration.OnChangedAsObservable().Select(registration => registration.Registrants),
                backgroundId
            ));

        /// <summary>
        /// The background is read from the journey status and _eventIndex.Value, not from the
        /// emitted index. ToBeStarted gives Forest and Started gives Home. On the outcome page
        /// (index == Count), FinishedReachedHome gives Outskirts and FinishedAllDied gives
        /// InTheDark. Otherwise the current event's background is used. Event status triggers are
        /// tagged -1, so the tuple deduplication only drops repeats from the same trigger. For
        /// example, (2, Forest) followed by (-1, Forest) still passes.
        /// </summary>
        private IObservable<BackgroundId> BackgroundIdChanged => _eventIndex.Merge(
                _journey.OnEventStatusChangedAsObservable().Select(_ => -1)
            )
            .Select(index =>
            {
                if (_journey.Status is JourneyStatus.ToBeStarted)
                {
                    return ValueTuple.Create(index, BackgroundId.Forest);
                }
                if (_journey.Status is JourneyStatus.Started)
                {
                    return ValueTuple.Create(index, BackgroundId.Home);
                }
                if (_eventIndex.Value == _journey.Events.Count)
                {
                    if (_journey.Status is JourneyStatus.FinishedReachedHome)
                    {
                        return ValueTuple.Create(index, BackgroundId.Outskirts);
                    }
                    if (_journey.Status is JourneyStatus.FinishedAllDied)
                    {
                        return ValueTuple.Create(index, BackgroundId.InTheDark);
                    }
                }
                
                return ValueTuple.Create(index, _journey.Events[_eventIndex.Value].Background);
            })
            .DistinctUntilChanged()
            .Select(t => t.Item2);
        
        /// <summary>
        /// A finished journey opens on the outcome page, and any other journey opens on its latest
        /// event, or on -1 when there are none. For example, with 3 events, an ongoing journey
        /// starts at 2 and a finished one starts at 3.
        /// </summary>
        private void InitializeEventIndex()
        {
            switch (_journey.Status)
            {
                case JourneyStatus.FinishedReachedHome:
                case JourneyStatus.FinishedAllDied:
                {
                    _eventIndex.Value = _journey.Events.Count;
                    break;
                }
                default:
                {
                    if (AnyEvents)
                    {
                        _eventIndex.Value = _journey.Events.Count - 1;
                    }
                    else
                    {
                        _eventIndex.Value = -1;
                    }
                    break;
                }
            }
        }
        
        private bool AnyEvents => _journey.Events.Count > 0;
        
        /// <summary>
        /// Emits only while the index points at an existing event. Each view model gets a callback
        /// that increments _eventIndex. That re-triggers CurrentViewChanged, which emits the next
        /// event, or nothing once the index reaches Count.
        /// </summary>
        public IObservable<JourneyEventViewModel> EventViewModel
        {
            get
            {
                return CurrentViewChanged
                    .Where(_ => AnyEvents && _eventIndex.Value >= 0 && _eventIndex.Value < _journey.Events.Count)
                    .Select(_ => new JourneyEventViewModel(
                        _eventIndex.Value,
                        _journey,
                        _journey.Events[_eventIndex.Value],
                        _uiElementService,
                        () => _eventIndex.Value++
                    ));
            }
        }
        
        public JourneyFinishedReachedHomeViewModel FinishedReachedHomeViewModel => new(_journey);
        public JourneyRewardsSplashViewModel RewardsSplashViewModel => new(_journey, _uiElementService);
        public JourneyFinishedAllDiedViewModel FinishedAllDiedViewModel => new(_journey, _uiElementService);
        public JourneyStartedViewModel StartedViewModel => new(_uiElementService);

        /// <summary>
        /// Reduces journey changes and index changes to a single Unit trigger. Subscribers re-read
        /// state instead of using the payload.
        /// </summary>
        private IObservable<Unit> CurrentViewChanged => _journey
            .OnChangedAsObservable()
            .Select(_ => Unit.Default)
            .Merge(
                _eventIndex.Select(_ => Unit.Default)
            );
    }
}
