/*
 * Runs one journey from loadout through its steps. Once started, a step comes every TicksPerStep
 * ticks, each adding a random event for the destination and then waiting for the player to pick an
 * option and to continue or turn back. The way back reaches home once its events number one fewer
 * than the way out. Reaching home or losing every explorer finishes the journey, and Conclude
 * hands over the carried inventory and releases the explorers. Subjects announce changes, and
 * ToData and Restore save and rebuild the journey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Categories;
using RALVALOR.Core.Models.Journeys.Events.Options;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// A journey: on the way out an event comes every step until the player turns back; the way back takes as many
    /// steps as the way out, with an event at each but the last, which reaches home.
    /// </summary>
    public class Journey : IJourney
    {
        /// <summary>
        /// Supplies the tick length, the inventory capacity, the events per destination and every
        /// event definition for restoring.
        /// </summary>
        private readonly JourneyEventCategories _eventCategories;
        private readonly IJourneyEventOptionConditions _optionConditions;
        private readonly List<JourneyEvent> _events = new();
        /// <summary>
        /// _changed fires on any change, _statusChanged on each new status and on conclusion,
        /// _eventStatusChanged when an event is added or decided, and _eventTriggered with each new
        /// event.
        /// </summary>
        private readonly Subject<IJourney> _changed = new();
        private readonly Subject<Unit> _eventStatusChanged = new();
        private readonly Subject<IJourney> _statusChanged = new();
        private readonly Subject<IJourneyEvent> _eventTriggered = new();
        private JourneyDestination _destination;
        /// <summary>
        /// Counts down only while Started; it is reset to TicksPerStep at start, at each step and
        /// on restore, as it is not saved.
        /// </summary>
        private int _ticksUntilNextStep;

        public Journey(int journeyNumber, IBuilding building, JourneyExplorers explorers, IJourneyInventory centerAccountInventory,
            JourneyEventCategories eventCategories, IJourneyEventOptionConditions optionConditions)
        {
            JourneyNumber = journeyNumber;
            Building = building;
            Explorers = explorers;
            CenterAccountInventory = centerAccountInventory;
            _eventCategories = eventCategories;
            _optionConditions = optionConditions;
            Inventory = new JourneyInventory(eventCategories.InventoryCapacity);
            RewardsInventory = new JourneyInventory(eventCategories.InventoryCapacity);
        }

        public int JourneyNumber { get; private set; }

        public IBuilding Building { get; }

        public JourneyStatus Status { get; private set; } = JourneyStatus.Loadout;

        public JourneyDestination Destination
        {
            get => _destination;
            set
            {
                _destination = value;
                _changed.OnNext(this);
            }
        }

        public JourneyExplorers Explorers { get; }

        IJourneyExplorers IJourney.Explorers => Explorers;

        public JourneyInventory Inventory { get; }

        IJourneyInventory IJourney.Inventory => Inventory;

        public JourneyInventory RewardsInventory { get; }

        IJourneyInventory IJourney.RewardsInventory => RewardsInventory;

        public IJourneyInventory CenterAccountInventory { get; }

        public bool CanBeStarted => Status == JourneyStatus.Loadout && Explorers.Count > 0;

        public IReadOnlyList<IJourneyEvent> Events => _events;

        private JourneyEvent LatestEvent => _events.Count > 0 ? _events[^1] : null;

        /// <summary>
        /// With no event yet it reads Passed, so ContinueOrReturnChosen is true before the first
        /// event.
        /// </summary>
        public JourneyEventStatus LatestEventStatus => LatestEvent?.Status ?? JourneyEventStatus.Passed;

        public bool ContinueOrReturnChosen => LatestEventStatus == JourneyEventStatus.Passed;

        public bool ChoiceMustBeMade => Status == JourneyStatus.StartedWaitingForDecision;

        public int ReturnedAtStep { get; private set; } = -1;

        private bool IsHeadingHome => ReturnedAtStep != -1;

        /// <summary>
        /// Counts only the way out: turning back at index 2 gives 3, whatever events follow on the
        /// way back.
        /// </summary>
        public int SectorsExplored => IsHeadingHome ? ReturnedAtStep + 1 : _events.Count;

        public JourneyStatsChanges FinishedReachedHomeStatsChanges =>
            _events.Aggregate(JourneyStatsChanges.None, (sum, evt) => sum.Plus(evt.StatsChanges));

        public bool IsPreparingForConclusion { get; private set; }

        public bool IsConcluded { get; private set; }

        public void AddExplorer(Agent agent, Agent agentToReplace)
        {
            if (Status == JourneyStatus.Loadout)
            {
                Explorers.Add(agent, agentToReplace);
            }
        }

        public void Start()
        {
            if (!CanBeStarted)
            {
                return;
            }

            Explorers.Agents.ToList().ForEach(agent => agent.SendOnJourney());
            _ticksUntilNextStep = _eventCategories.TicksPerStep;
            ChangeStatus(JourneyStatus.Started);
        }

        /// <summary>
        /// A tick passes: on the way, the next step comes once its ticks are over.
        /// </summary>
        public void DoTick()
        {
            // The counter only drops while Started: with 3 ticks per step, the third tick brings
            // the next step.
            if (Status == JourneyStatus.Started && --_ticksUntilNextStep <= 0)
            {
                NextStep();
            }
        }

        /// <summary>
        /// The next step happens now: an event, or home at the end of the way back.
        /// </summary>
        public void NextStep()
        {
            if (Status != JourneyStatus.Started)
            {
                return;
            }

            _ticksUntilNextStep = _eventCategories.TicksPerStep;
            // Home comes once the events after the turning one reach its index. Turning at index 2
            // of three events, the next steps add the events at indices 3 and 4, and the third
            // step reaches home; turning at the first event reaches home on the next step.
            if (IsHeadingHome && _events.Count - (ReturnedAtStep + 1) >= ReturnedAtStep)
            {
                Explorers.Agents.ToList().ForEach(agent => agent.ReturnFromJourney());
                ChangeStatus(JourneyStatus.FinishedReachedHome);
                return;
            }

            var definitions = _eventCategories.GetEvents(Destination);
            // With no event for the destination the status stays Started, so the step is tried
            // again after another TicksPerStep ticks.
            if (definitions.Count == 0)
            {
                return;
            }

            var evt = CreateEvent(definitions.TakeRandomOne());
            _events.Add(evt);
            _eventTriggered.OnNext(evt);
            _eventStatusChanged.OnNext(Unit.Default);
            // The event is added and announced before the status changes to waiting, so event
            // subscribers still see Started.
            ChangeStatus(JourneyStatus.StartedWaitingForDecision);
        }

        /// <summary>
        /// Pays the option's costs and applies the effects of the outcome it comes to.
        /// </summary>
        public void ChooseEventOption(IJourneyEventOption option)
        {
            // Ignored when there is no event, when the latest event already has a choice, or when
            // the option's conditions or costs fail.
            if (LatestEvent == null || LatestEvent.WasChosen || !option.IsAvailable)
            {
                return;
            }

            // The option must be a JourneyEventOption. Choose pays the costs from the carried
            // inventory before any effect is applied; effects may add to the rewards or change the
            // explorers, and the status stays waiting.
            var outcome = ((JourneyEventOption)option).Choose();
            foreach (var effect in outcome.EffectResults)
            {
                effect.Apply(this);
            }

            LatestEvent.Choose(option, outcome);
            NotifyEventStatusChanged();
        }

        public void Continue()
        {
            ChooseContinueOrReturn(IsHeadingHome
                ? JourneyEventContinueOrReturnStatus.KeepOnReturningChosen
                : JourneyEventContinueOrReturnStatus.ContinueChosen);
        }

        public void Return()
        {
            // When already heading home or unable to go on, this falls back to Continue, which
            // does nothing unless the event awaits continue or return and explorers remain.
            if (IsHeadingHome || !CanGoOn)
            {
                Continue();
                return;
            }

            // Set before the choice is recorded, so subscribers notified by it already see the way
            // home.
            ReturnedAtStep = _events.Count - 1;
            ChooseContinueOrReturn(JourneyEventContinueOrReturnStatus.ReturnChosen);
        }

        public void AcknowledgeAllDied()
        {
            // Only acts when the latest event awaits continue or return and no explorer is left.
            if (LatestEventStatus != JourneyEventStatus.ChoosingContinueOrReturn || Explorers.Count > 0)
            {
                return;
            }

            LatestEvent.ChooseContinueOrReturn(JourneyEventContinueOrReturnStatus.AcknowledgeAllDiedChosen);
            // Unpacked rewards are lost, and on this path Conclude never hands over the carried
            // inventory either.
            RewardsInventory.Clear();
            NotifyEventStatusChanged();
            ChangeStatus(JourneyStatus.FinishedAllDied);
        }

        public bool IsReturning(int eventIndex)
        {
            return IsHeadingHome && eventIndex > ReturnedAtStep;
        }

        public void PrepareForConclusion()
        {
            if (Status == JourneyStatus.FinishedReachedHome && !IsConcluded)
            {
                IsPreparingForConclusion = true;
                _changed.OnNext(this);
            }
        }

        /// <summary>
        /// Hands over what the explorers brought home (the resources go to the centre) and frees the explorers.
        /// </summary>
        public void Conclude()
        {
            if (Status is not (JourneyStatus.FinishedReachedHome or JourneyStatus.FinishedAllDied) || IsConcluded)
            {
                return;
            }

            if (Status == JourneyStatus.FinishedReachedHome)
            {
                // Everything is moved as far as the centre inventory takes it; what it refuses
                // stays in the carried inventory.
                Inventory.TransferAllToOtherInventory(CenterAccountInventory);
            }

            Explorers.Release();
            IsPreparingForConclusion = false;
            IsConcluded = true;
            _changed.OnNext(this);
            // Both subjects fire although the status is unchanged, so status subscribers learn of
            // the conclusion.
            _statusChanged.OnNext(this);
        }

        public JourneysData.JourneyData ToData()
        {
            // The tick countdown is not saved; the building is stored by its centre's q and r
            // coordinates.
            return new JourneysData.JourneyData
            {
                q = Building.Center.Q,
                r = Building.Center.R,
                journeyNumber = JourneyNumber,
                status = Status,
                destination = Destination,
                returnedAtStep = ReturnedAtStep,
                explorerIds = Explorers.Agents.Select(agent => agent.Id).ToList(),
                inventory = Inventory.ToData(),
                rewards = RewardsInventory.ToData(),
                events = _events.Select(evt => evt.ToData()).ToList()
            };
        }

        /// <summary>
        /// Takes over a saved journey: its explorers, inventories and events with the choices made.
        /// </summary>
        public void Restore(JourneysData.JourneyData data, IAgentService agentService)
        {
            JourneyNumber = data.journeyNumber;
            // Fields are set directly, bypassing the Destination setter's notification; the
            // destination is set before the events so their text arguments carry it.
            _destination = data.destination;
            ReturnedAtStep = data.returnedAtStep;
            _ticksUntilNextStep = _eventCategories.TicksPerStep;
            foreach (var agent in JourneysData.FindAgents(agentService, data.explorerIds))
            {
                Explorers.Add(agent, null);
                // Only explorers of a journey under way are sent on it again.
                if (data.status is JourneyStatus.Started or JourneyStatus.StartedWaitingForDecision)
                {
                    agent.SendOnJourney();
                }
            }

            Inventory.Restore(data.inventory);
            RewardsInventory.Restore(data.rewards);
            foreach (var saved in data.events)
            {
                // Each saved id must match a definition in AllEvents, or First throws; adding each
                // event before creating the next gives it its saved step number.
                var evt = CreateEvent(_eventCategories.AllEvents.First(definition => definition.Id.Value == saved.id));
                evt.Restore(saved);
                _events.Add(evt);
            }

            // The status is set without ChangeStatus, so only _changed fires, and only once.
            Status = data.status;
            _changed.OnNext(this);
        }

        public IObservable<IJourney> OnChangedAsObservable()
        {
            // Subscribers get the journey at once, then on each change.
            return _changed.StartWith(this);
        }

        public IObservable<bool> OnCanBeStartedAsObservable()
        {
            // Recomputes CanBeStarted on explorer or journey changes and passes on only values
            // that differ from the last one.
            return Explorers.OnChangedAsObservable().Select(_ => Unit.Default)
                .Merge(_changed.Select(_ => Unit.Default))
                .Select(_ => CanBeStarted)
                .DistinctUntilChanged();
        }

        public IObservable<Unit> OnEventStatusChangedAsObservable()
        {
            return _eventStatusChanged;
        }

        /// <summary>
        /// On each new status, and once concluded.
        /// </summary>
        public IObservable<IJourney> OnStatusChangedAsObservable()
        {
            return _statusChanged;
        }

        public IObservable<IJourneyEvent> OnEventTriggeredAsObservable()
        {
            return _eventTriggered;
        }

        /// <summary>
        /// Going on needs the latest event to await continue or return and at least one explorer.
        /// </summary>
        private bool CanGoOn => LatestEventStatus == JourneyEventStatus.ChoosingContinueOrReturn && Explorers.Count > 0;

        private void ChooseContinueOrReturn(JourneyEventContinueOrReturnStatus status)
        {
            if (!CanGoOn)
            {
                return;
            }

            LatestEvent.ChooseContinueOrReturn(status);
            // Rewards not moved into the carried inventory are lost when the journey goes on.
            RewardsInventory.Clear();
            NotifyEventStatusChanged();
            // The countdown was reset when the event came and stood still while waiting, so the
            // next step is a full TicksPerStep away.
            ChangeStatus(JourneyStatus.Started);
        }

        private JourneyEvent CreateEvent(IJourneyEventDefinition definition)
        {
            // Step is the new event's 1-based position; each option is wrapped for this journey
            // and builds its cost results now.
            return new JourneyEvent(
                definition,
                new { destination = Destination, step = _events.Count + 1 },
                definition.Options.Select(option => new JourneyEventOption(option, this, _optionConditions)).ToList());
        }

        private void NotifyEventStatusChanged()
        {
            _eventStatusChanged.OnNext(Unit.Default);
            _changed.OnNext(this);
        }

        private void ChangeStatus(JourneyStatus status)
        {
            Status = status;
            _changed.OnNext(this);
            _statusChanged.OnNext(this);
        }
    }
}
