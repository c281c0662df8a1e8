/*
 * Presents one journey event in the journey window: its text, the chosen option's outcome, effects
 * and costs, the options, and the continue, return and acknowledge-all-died commands. Most
 * presentation properties are streams built on the event's change notifications, and each
 * recomputes its value from the event and journey whenever the event reports a change. Outcome,
 * effects and costs appear only once an option was chosen. Each command acts only while the
 * journey has no continue or return choice. Continue and return also require this to be the
 * journey's last event, and they ask for confirmation when rewards are held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs;
using RALVALOR.Core.Models.Journeys.Events.Options.Costs.LoseRandomJourneyItem;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects;
using RALVALOR.Core.Models.Journeys.Events.Options.Outcomes.Effects.Types.GetJourneyItem;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Dialogs;
using ConfirmationDialog = RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using RALVALOR.Game.UI.JourneyWindow.Events.Costs;
using RALVALOR.Game.UI.JourneyWindow.Events.OutcomeEffects;
using RALVALOR.Game.UI.JourneyWindow.Inventory;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.Events {
    /// <summary>
    /// Outcome effects and the chosen option's costs are mapped by runtime type, with the text-only
    /// case checked first. Text-only results become text-only view models, and journey item results
    /// become journey item view models. A result that matches both kinds takes the text-only path.
    /// Any other type throws ArgumentOutOfRangeException when the sequence is enumerated, not when
    /// the stream emits. Before a choice these streams emit empty sequences and their visibility
    /// streams emit false. After a choice, the visibility streams also need at least one result.
    /// </summary>
    public class JourneyEventViewModel {
        /// <summary>
        /// Localization keys for the button captions and tooltips; the caption properties localize
        /// them again on every read.
        /// </summary>
        private static readonly LocaKey ContinueCaptionLocaKey =
            new LocaKey(TableReferenceId.Ui, "journeyEvent.continue.caption");
        private static readonly LocaKey ContinueButtonDescriptionLocaKey =
            new LocaKey(TableReferenceId.Ui, "journeyEvent.continue.description");

        private static readonly LocaKey ReturnCaptionLocaKey =
            new LocaKey(TableReferenceId.Ui, "journeyEvent.return.caption");
        private static readonly LocaKey ReturnButtonDescriptionLocaKey =
            new LocaKey(TableReferenceId.Ui, "journeyEvent.return.description");

        /// <summary>
        /// The acknowledge button's caption is also converted to all caps after localizing.
        /// </summary>
        private static readonly LocaKey AcknowledgeAllDiedLocaKey =
            new LocaKey(TableReferenceId.Ui, "journeyEvent.acknowledgeAllDied");

        /// <summary>
        /// Position of this event in the journey's event list. It drives the is-returning class
        /// through the journey's IsReturning check. It also drives the all-died class, which is set
        /// only at the last index when no explorers remain registered. With five events, index 4
        /// and an empty registration give true; index 3 never does.
        /// </summary>
        private readonly int _eventIndex;
        /// <summary>
        /// Passed into each option view model. OptionViewModels is not a stream. On each read it
        /// keeps the options that are available or not blue, so an unavailable blue option is
        /// hidden while an unavailable non-blue one still appears. It then creates fresh view
        /// models.
        /// </summary>
        private readonly IJourney _journey;
        /// <summary>
        /// Every stream property starts from this event's change notifications and re-reads the
        /// event and journey inside its selector, so values reflect the state at notification time.
        /// Each property access builds a new observable chain. The four status tuples that share
        /// the class name was-chosen differ only in which ContinueOrReturnStatus they compare
        /// against.
        /// </summary>
        private readonly IJourneyEvent _event;
        /// <summary>
        /// Used only to hide the journey window after a continue or return has gone through.
        /// </summary>
        private readonly IUIElementService _uiElementService;
        /// <summary>
        /// Called after the journey records that all explorers died.
        /// </summary>
        private readonly Action _acknowledgeAllDiedAction;

        public JourneyEventViewModel(int eventIndex, IJourney journey, IJourneyEvent evt, IUIElementService uiElementService, Action acknowledgeAllDiedAction) {
            _eventIndex = eventIndex;
            _journey = journey;
            _event = evt;
            _uiElementService = uiElementService;
            _acknowledgeAllDiedAction = acknowledgeAllDiedAction;
        }

        /// <summary>
        /// Not a stream: formats the event's description key with the event context each time it is
        /// read.
        /// </summary>
        public string Description => _event.Id.ToDescriptionLocaKey().Format(_event.Context);
        
        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<bool> IsOutcomeVisible =>
            _event.OnChangedAsObservable()
                .Select(_ => _event.WasChosen);
        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<string> OutcomeDescription =>
            _event.OnChangedAsObservable()
                .Localize(_ =>
                    _event.WasChosen
                        ? _event.Id
                            .ToOutcomeDescriptionLocaKey(_event.ChosenOption.Definition, _event.Outcome.Definition)
                            .Format(_event.Context)
                        : string.Empty);

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<IEnumerable<JourneyEventOutcomeEffectViewModel>> OutcomeEffects =>
            _event.OnChangedAsObservable()
                .Select(_ =>
                    !_event.WasChosen 
                        ? Enumerable.Empty<JourneyEventOutcomeEffectViewModel>() 
                        : _event.ChosenOptionOutcomeEffectResults
                            .Select<IJourneyEventEffectResult, JourneyEventOutcomeEffectViewModel>(outcomeEffect =>
                                outcomeEffect switch {
                                    IJourneyEventEffectResultTextOnly textOnlyOutcomeEffect => new JourneyEventOutcomeEffectTextOnlyViewModel(textOnlyOutcomeEffect),
                                    GetJourneyItemEffectResult getJourneyItemOutcomeEffect => new JourneyEventOutcomeEffectJourneyItemViewModel(getJourneyItemOutcomeEffect),
                                    _ => throw new ArgumentOutOfRangeException(nameof(outcomeEffect), outcomeEffect, "is not mapped to view model")
                                }
                            )
                );
        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<bool> OutcomeEffectsVisible =>
            _event.OnChangedAsObservable()
                .Select(_ =>
                    _event.WasChosen && _event.ChosenOptionOutcomeEffectResults.Count > 0);
        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<IEnumerable<JourneyEventOptionCostViewModel>> Costs =>
            _event.OnChangedAsObservable()
                .Select(_ =>
                    !_event.WasChosen 
                        ? Enumerable.Empty<JourneyEventOptionCostViewModel>() 
                        : _event.ChosenOption.Costs
                            .Select<IJourneyEventOptionCostResult, JourneyEventOptionCostViewModel>(cost =>
                                cost switch {
                                    IJourneyEventOptionCostResultTextOnly costTextOnly => new JourneyEventOptionCostTextOnlyViewModel(costTextOnly),
                                    LoseRandomJourneyItemCostResult loseRandomJourneyItem => new JourneyEventOptionCostJourneyItemViewModel(loseRandomJourneyItem),
                                    _ => throw new ArgumentOutOfRangeException(nameof(cost), cost, "is not mapped to view model")
                                })
                );
        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<bool> CostsVisible =>
            _event.OnChangedAsObservable()
                .Select(_ => _event.WasChosen && _event.ChosenOption.Costs.Count > 0);

        // Attribute: Presentation Model
        // Channel: Streams
        public IEnumerable<JourneyEventOptionViewModel> OptionViewModels =>
            _event.Options
                .Where(option => option.IsAvailable || !option.IsBlue)
                .Select(option => new JourneyEventOptionViewModel(_journey, _event, option));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> NoOptionHasBeenChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("no-option-was-chosen", !_event.WasChosen));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> OptionHasBeenChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("option-was-chosen", _event.WasChosen));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> IsReturningClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("is-returning", _journey.IsReturning(_eventIndex)));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> AllDiedClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("all-died", (_eventIndex == _journey.Events.Count - 1 && _journey.Explorers.Registration.Count == 0)));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> ContinueOrReturnWasChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("continue-or-return-was-chosen", _event.ContinueOrReturnStatus != JourneyEventContinueOrReturnStatus.NotChosenYet));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> NoContinueOrReturnWasChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("no-continue-or-return-was-chosen", _event.ContinueOrReturnStatus == JourneyEventContinueOrReturnStatus.NotChosenYet));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> ContinueWasChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("was-chosen", _event.ContinueOrReturnStatus == JourneyEventContinueOrReturnStatus.ContinueChosen));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> ReturnWasChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("was-chosen", _event.ContinueOrReturnStatus == JourneyEventContinueOrReturnStatus.ReturnChosen));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> KeepOnReturningWasChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("was-chosen", _event.ContinueOrReturnStatus == JourneyEventContinueOrReturnStatus.KeepOnReturningChosen));

        // Attribute: Presentation Model
        // Channel: Streams
        public IObservable<Tuple<string, bool>> AcknowledgeAllDiedWasChosenClassName =>
            _event.OnChangedAsObservable()
                .Select(_ => Tuple.Create("was-chosen", _event.ContinueOrReturnStatus == JourneyEventContinueOrReturnStatus.AcknowledgeAllDiedChosen));

        // Attribute: Event
        // Channel: Streams
        public IDisposable Continue() {
            // Acts only when this is the latest event and the journey has no continue or return
            // choice yet; otherwise nothing happens and an empty disposable is returned.
            if(IsCurrentEvent && !_journey.ContinueOrReturnChosen) {
                // The journey advances only once rewards are absent or their discard is confirmed.
                // The click sound, the journey update and hiding the window then run in that
                // order.
                return ConfirmDiscardOfRewards(() => {
                    FabricEventManager.PostEvent(FabricEventName.ButtonClick1);
                    _journey.Continue();
                    _uiElementService.HideUiElement(UIElementId.JourneyWindow);
                });
            }
            return Disposable.Empty;
        }

        // Attribute: Presentation Model
        // Channel: Bindings
        public string ContinueButtonCaption => 
            ContinueCaptionLocaKey.Localize();

        // Attribute: Presentation Model
        // Channel: Bindings
        public string ContinueButtonDescription => 
            ContinueButtonDescriptionLocaKey.Localize();

        // Attribute: Event
        // Channel: Streams
        public IDisposable Return() {
            // Same guard and confirmation flow as Continue, but the journey is told to return
            // instead.
            if (IsCurrentEvent && !_journey.ContinueOrReturnChosen) {
                return ConfirmDiscardOfRewards(() => {
                    FabricEventManager.PostEvent(FabricEventName.ButtonClick1);
                    _journey.Return();
                    _uiElementService.HideUiElement(UIElementId.JourneyWindow);
                });
            }
            return Disposable.Empty;
        }
        // Attribute: Presentation Model
        // Channel: Bindings
        public string ReturnButtonCaption =>
            ReturnCaptionLocaKey.Localize();

        // Attribute: Presentation Model
        // Channel: Bindings
        public string ReturnButtonDescription => 
            ReturnButtonDescriptionLocaKey.Localize();

        /// <summary>
        /// When the rewards inventory holds nothing, this runs the action at once and returns an
        /// empty disposable. Otherwise it opens a confirmation dialog and returns that
        /// subscription, so disposing it before an answer drops the pending action.
        /// </summary>
        private IDisposable ConfirmDiscardOfRewards(Action confirmedAction) {
            if (!_journey.RewardsInventory.HasAny) {
                confirmedAction.Invoke();
                return Disposable.Empty;
            }
            return UIDialogs.OpenConfirmationDialog(JourneyRewardsInventoryViewModel.InventoryRewardsDiscardConfirmationLocaKey.Localize())
                .Subscribe(status => {
                    // Only a confirmed answer proceeds; any other status leaves the rewards and
                    // the journey untouched. Rewards are cleared before the action, so the action
                    // runs against an empty inventory.
                    if (status == ConfirmationDialog.ConfirmationDialogStatus.Confirmed) {
                        _journey.RewardsInventory.Clear();
                        confirmedAction.Invoke();
                    }
                });
        }
        // Attribute: Event
        // Channel: Streams
        public void AcknowledgeAllDied() {
            // Guarded only by the journey-wide continue-or-return flag. Unlike Continue and
            // Return, it does not require this to be the latest event and asks for no
            // confirmation. The journey is updated before the callback runs.
            if(!_journey.ContinueOrReturnChosen) {
                FabricEventManager.PostEvent(FabricEventName.SystemMessage2);
                _journey.AcknowledgeAllDied();
                _acknowledgeAllDiedAction.Invoke();
            }
        }
        // Attribute: Presentation Model
        // Channel: Bindings
        public string AcknowledgeAllDiedButtonCaption =>
            AcknowledgeAllDiedLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Compares the event by reference with the last entry of the journey's event list.
        /// </summary>
        private bool IsCurrentEvent => _event == _journey.Events[_journey.Events.Count - 1];
    }
}
