/*
 * Advances each inner conflict once per tick from the tribe's cohesion, saves and restores their
 * state as parallel lists indexed in definition order, and reports status changes through one
 * subject shared by all conflicts. The constructor builds one private Conflict per definition with
 * its two factions, and DoTick reads cohesion once and hands it to each conflict. Any conflict's
 * status change pushes into the shared subject, which the any-status observable turns into a
 * deduplicated bool. ReadFrom writes saved values without per-status events, then fires the
 * subject once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Cohesion;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict.Definitions;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.InnerConflict
{
    /// <summary>
    /// Runs the inner conflicts of the definitions: a conflict unlocks when both its factions show, progresses while
    /// the tribe's cohesion is below 0 and breaks out when its progress is full; then it runs its time, paused while
    /// the cohesion holds, and finishes.
    /// </summary>
    public class InnerConflictService : IInnerConflictService, ITimeDependent, IPersistentService
    {
        private readonly ICohesionService _cohesionService;
        private readonly List<Conflict> _conflicts;
        /// <summary>
        /// Shared with every Conflict, so a status change in any one of them makes observers
        /// re-check all conflicts together.
        /// </summary>
        private readonly Subject<Unit> _statusChanged = new();

        public InnerConflictService(IConflictDefinitions definitions, IFactionService factionService,
            ICohesionService cohesionService)
        {
            _cohesionService = cohesionService;
            // The list follows the definitions' order; WriteTo and ReadFrom rely on that same
            // order to match saved entries by index.
            _conflicts = definitions.Definitions.Select(definition => new Conflict(definition,
                factionService.GetFaction(definition.First), factionService.GetFaction(definition.Second),
                _statusChanged)).ToList();
        }

        public IEnumerable<IInnerConflict> InnerConflicts => _conflicts;

        public void DoTick(Tick tick)
        {
            // Read once per tick so every conflict sees the same value; a cohesion of exactly 0
            // counts as holding.
            bool cohesionHolds = _cohesionService.Cohesion >= 0f;
            foreach (Conflict conflict in _conflicts)
            {
                conflict.DoTick(cohesionHolds);
            }
        }

        public void WriteTo(GameData gameData)
        {
            // Three parallel lists, with one entry per conflict at the same index.
            gameData.tribe.innerConflicts = _conflicts.Select(conflict => conflict.Status).ToList();
            gameData.tribe.innerConflictProgress = _conflicts.Select(conflict => conflict.Progress).ToList();
            gameData.tribe.innerConflictTicksLeft = _conflicts.Select(conflict => conflict.TicksLeft).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            TribeData data = gameData.tribe;
            // Only the smaller of the two counts is restored: extra conflicts keep their Locked
            // defaults and extra saved entries are ignored. The progress and ticks-left lists are
            // read at the same index, so they must be at least as long as the status list or
            // indexing throws.
            for (int i = 0; i < Math.Min(_conflicts.Count, data.innerConflicts.Count); i++)
            {
                _conflicts[i].Restore(data.innerConflicts[i], data.innerConflictProgress[i], data.innerConflictTicksLeft[i]);
            }

            // Restore sets statuses without notifying, so this single event lets observers
            // re-evaluate after loading.
            _statusChanged.OnNext(Unit.Default);
        }

        public IObservable<bool> OnAnyInnerConflictStatusHasStatusAsObservable(params InnerConflictStatus[] statuses)
        {
            // StartWith gives the current answer on subscribe, and DistinctUntilChanged drops
            // repeats; for example, a second conflict turning Active while one already is emits
            // nothing.
            return _statusChanged.StartWith(Unit.Default)
                .Select(_ => _conflicts.Any(conflict => statuses.Contains(conflict.Status)))
                .DistinctUntilChanged();
        }

        /// <summary>
        /// One conflict's state machine; it only notifies through the subject passed in, which the
        /// service also fires after loading.
        /// </summary>
        private class Conflict : IInnerConflict
        {
            private readonly Subject<Unit> _statusChanged;

            public Conflict(ConflictDefinition definition, IFaction first, IFaction second, Subject<Unit> statusChanged)
            {
                Definition = definition;
                Participants = (first, second);
                _statusChanged = statusChanged;
            }

            public ConflictDefinition Definition { get; }

            public (IFaction First, IFaction Second) Participants { get; }

            /// <summary>
            /// Starts Locked and moves through Progressing to Active, may switch between Active and
            /// Paused, and ends Finished.
            /// </summary>
            public InnerConflictStatus Status { get; private set; } = InnerConflictStatus.Locked;

            public float Progress { get; private set; }

            /// <summary>
            /// Once started, including while Paused, this is the share of active time used: 100
            /// active ticks with 25 left gives 0.75. Before that it is progress over the progress
            /// duration, capped at 1. Math.Max(1, ...) keeps a zero duration from dividing by zero.
            /// </summary>
            public float ProgressAsFraction => Status is InnerConflictStatus.Active or InnerConflictStatus.Paused
                or InnerConflictStatus.Finished
                ? 1f - TicksLeft / Math.Max(1, Definition.ActiveDurationInTicks)
                : Math.Min(1f, Progress / Math.Max(1, Definition.ProgressDurationInTicks));

            public int Score
            {
                get
                {
                    int first = Participants.First.Size;
                    int second = Participants.Second.Size;
                    // Difference of sizes scaled to 4 and rounded: sizes 30 and 10 give 4 * 20 /
                    // 40 = 2, and 10 and 0 give 4. With both sizes 0 the divisor becomes 1 and the
                    // score is 0.
                    return Mathf.Clamp(Mathf.RoundToInt(4f * (first - second) / Math.Max(1, first + second)), -4, 4);
                }
            }

            public float TicksLeft { get; private set; }

            /// <summary>
            /// Fills progress and starts from any status but Finished; an Active or Paused conflict
            /// gets its ticks left reset to the full duration.
            /// </summary>
            public void ForceStart()
            {
                if (Status != InnerConflictStatus.Finished)
                {
                    Progress = Definition.ProgressDurationInTicks;
                    Start();
                }
            }

            /// <summary>
            /// Sets the saved values directly without firing the shared subject; the service fires
            /// it once after restoring all conflicts.
            /// </summary>
            public void Restore(InnerConflictStatus status, float progress, float ticksLeft)
            {
                Status = status;
                Progress = progress;
                TicksLeft = ticksLeft;
            }

            /// <summary>
            /// Locked waits for both factions to be Visible. Progressing gains one tick only while
            /// cohesion is below 0 and starts on reaching the duration, so with duration 3 that is
            /// the third such tick. Active pauses on the first tick cohesion holds, without
            /// counting down that tick, and otherwise counts down; Paused resumes once cohesion
            /// drops. Finished and every unmatched case do nothing.
            /// </summary>
            public void DoTick(bool cohesionHolds)
            {
                switch (Status)
                {
                    case InnerConflictStatus.Locked
                        when Participants.First.Status == FactionStatus.Visible &&
                             Participants.Second.Status == FactionStatus.Visible:
                        SetStatus(InnerConflictStatus.Progressing);
                        break;
                    case InnerConflictStatus.Progressing when !cohesionHolds:
                        if (++Progress >= Definition.ProgressDurationInTicks)
                        {
                            Start();
                        }

                        break;
                    case InnerConflictStatus.Active when cohesionHolds:
                        SetStatus(InnerConflictStatus.Paused);
                        break;
                    case InnerConflictStatus.Active:
                        // Clamped to 0 so ProgressAsFraction shows exactly 1 once finished.
                        if (--TicksLeft <= 0f)
                        {
                            TicksLeft = 0f;
                            SetStatus(InnerConflictStatus.Finished);
                        }

                        break;
                    case InnerConflictStatus.Paused when !cohesionHolds:
                        SetStatus(InnerConflictStatus.Active);
                        break;
                }
            }

            private void Start()
            {
                // Ticks left are set before the status change so observers already see the full
                // duration.
                TicksLeft = Definition.ActiveDurationInTicks;
                SetStatus(InnerConflictStatus.Active);
            }

            private void SetStatus(InnerConflictStatus status)
            {
                Status = status;
                _statusChanged.OnNext(Unit.Default);
            }
        }
    }
}
