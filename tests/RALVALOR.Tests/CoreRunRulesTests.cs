/*
 * Checks the run's model: the tick clock with its pauses and speeds, the tick scheduler, autosave,
 * saving and restoring a run, tutorials, the end of a run and its stats. RunServices builds the
 * services that persist state of their own on top of one temp save folder. A save written by one
 * instance can therefore be restored by a fresh instance on the same folder. Engine-bound tests
 * run inside EngineThread.Run and wait on UniTasks with RunUntilDone. Ticks advances a Tick one
 * round at a time and lets the caller hook each round, which is how the stats and autosave
 * services are fed the clock.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using RALVALOR.Core;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Balancings.Tiers;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Run;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tutorials;
using RALVALOR.Core.Models.Tutorials.Definitions;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Randomness.RandomNameGenerator;
using UniRx;
using UnityEngine;
using Xunit;
using NameGenerator = RALVALOR.Core.Util.Randomness.RandomNameGenerator.RandomNameGenerator;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of the run: its clock, saving and restoring it, its end and its stats.
    /// </summary>
    [Collection(EngineCollection.Name)]
    public class CoreRunRulesTests
    {
        /// <summary>
        /// Points streaming assets at the assets folder next to the test binaries before any test
        /// in the class runs, for the code that reads game data from there.
        /// </summary>
        static CoreRunRulesTests()
        {
            Application.SetStreamingAssetsPath(Path.Combine(System.AppContext.BaseDirectory, "assets"));
        }

        /// <summary>
        /// Same frame pump as the other engine tests: at most 5000 frames with a millisecond's
        /// sleep each, then GetResult rethrows a failure of the task.
        /// </summary>
        private static void RunUntilDone(UniTask task)
        {
            var awaiter = task.GetAwaiter();
            for (int frame = 0; !awaiter.IsCompleted && frame < 5000; frame++)
            {
                PlayerLoop.RunFrame();
                System.Threading.Thread.Sleep(1);
            }

            awaiter.GetResult();
        }

        /// <summary>
        /// The callback runs after every increment, the last one included, so a hook such as DoTick
        /// or autosave sees each round exactly once; with no callback the clock just advances.
        /// </summary>
        private static void Ticks(Tick tick, int count, System.Action<Tick> after = null)
        {
            for (int i = 0; i < count; i++)
            {
                tick.Increment();
                after?.Invoke(tick);
            }
        }

        /// <summary>
        /// The services of a run that hold state of their own, wired as the installer wires them.
        /// </summary>
        private sealed class RunServices
        {
            public readonly TickService Tick = new();
            public readonly RunService Run = new();
            public readonly ResourceAccountService Accounts = new();
            /// <summary>
            /// A name list of two names is enough for the agents these tests spawn.
            /// </summary>
            public readonly AgentService Agents = new(new NameGenerator(JsonUtility.FromJson<NameList>("{\"names\":[\"Ayla\",\"Brann\"]}")),
                new BasicTraitsBalancing(), new TribeBalancing(), new Modifiers());
            public readonly TierService Tiers;
            public readonly TutorialsService Tutorials;
            public readonly GameStatsService Stats;
            public readonly ISaveGameStorage Storage;
            public readonly SaveGameService SaveGames;

            public RunServices(string folder)
            {
                // Two bare tiers built from JSON, enough for the restore test to check that one
                // comes back unlocked and the other locked.
                var tiers = new[] { "{\"id\":\"Tier1\"}", "{\"id\":\"Tier2\"}" }.Select(JsonUtility.FromJson<GameTierBalancing>).ToList<ITierDefinition>();
                Tiers = new TierService(tiers, Accounts);
                // Two tutorials, the first with two steps and the second with one, so the step
                // order runs Welcome, BuildTent, BuildLumberCamp across both.
                var tutorials = new[] { "[{\"id\":\"Welcome\"},{\"id\":\"BuildTent\"}]", "[{\"id\":\"BuildLumberCamp\"}]" }
                    .Select(steps => JsonUtility.FromJson<TutorialDefinition>("{\"steps\":" + steps + "}")).ToList<ITutorialDefinition>();
                Tutorials = new TutorialsService(tutorials, new BuildingService(Accounts));
                // The upgrade service gets an empty definition list, which is why the score test
                // can expect zero building upgrades.
                Stats = new GameStatsService(Tick, Agents,
                    new BuildingUpgradeService(new List<IBuildingUpgradeDefinition>(), Accounts, new BuildingsModifiers(), Tiers), Accounts);
                Storage = new FileSystemSaveGameStorage(new FileSystem(folder), false);
                SaveGames = new SaveGameService(Storage);
            }

            /// <summary>
            /// A new list on each access; its members decide what Save writes and what Restore
            /// reads back, and the resource accounts are not among them.
            /// </summary>
            private List<IPersistentService> Persistent => new() { Tick, Run, Agents, Tiers, Tutorials, Stats };

            public UniTask Save() => new WorldSaveGameService(Persistent, Storage, SaveGames, new UIElementService()).Save(true);

            /// <summary>
            /// Returns false instead of throwing when the save is missing or cannot be read, as the
            /// broken save test relies on.
            /// </summary>
            public bool Restore() => new SaveGamePersistenceService(Persistent, Storage, SaveGames).Restore();

            /// <summary>
            /// Spawns every agent on the centre tile in the centre quadrant and commits once after
            /// the loop; the tests read AliveAgents only after this call.
            /// </summary>
            public void SpawnAgents(int count)
            {
                for (int i = 0; i < count; i++)
                {
                    Agents.SpawnAgent(new Position(0, 0), QuadrantId.Center);
                }

                Agents.Commit();
            }
        }

        /// <summary>
        /// Each call gives a separate temp folder, so runs in different tests never see each
        /// other's saves.
        /// </summary>
        private static string NewFolder() => Directory.CreateTempSubdirectory("ralvalor-run-").FullName;

        [Fact]
        public void HoursPassEveryTwentyRoundsAndTheLastRoundOfADayEndsIt()
        {
            var tick = new Tick();
            var days = new List<int>();
            tick.OnDayChangedAsObservable().Subscribe(days.Add);

            // One round short of an hour still reads hour 0; the next round turns it to hour 1.
            Ticks(tick, Tick.RoundsPerHour - 1);
            Assert.Equal(0, tick.Hours);
            Ticks(tick, 1);
            Assert.Equal(1, tick.Hours);

            // After RoundsPerDay - 1 rounds in all, the clock reads hour 23 of day 1 and it is not
            // yet the end of the day.
            Ticks(tick, Tick.RoundsPerDay - Tick.RoundsPerHour - 1);
            Assert.Equal((23, 1, false), (tick.Hours, tick.Days, tick.IsEndOfDay));
            Ticks(tick, 1);
            // The round that completes the day wraps to hour 0 of day 2 and is the only round
            // flagged as the end of the day; one round later the flag is off again.
            Assert.Equal((0, 2, true), (tick.Hours, tick.Days, tick.IsEndOfDay));
            Ticks(tick, 1);
            Assert.False(tick.IsEndOfDay);
            // The day observable gives 1 before any round passes and 2 when the day turns, with
            // nothing in between.
            Assert.Equal(new[] { 1, 2 }, days);
        }

        [Fact]
        public void TimeStandsStillWhileThePlayerOrAnyForcedReasonPausesIt()
        {
            var tick = new Tick();
            var states = new List<bool>();
            tick.OnStateChangedAsObservable().Subscribe(states.Add);

            // Forced pauses stack by reason: the clock stays paused until every reason is resumed,
            // and the player's PauseOrResume cannot lift it meanwhile.
            tick.ForcePause(ForcedPauseReason.Menu);
            tick.ForcePause(ForcedPauseReason.Tutorial);
            tick.PauseOrResume();
            Assert.False(tick.CanResume);
            tick.ForceResume(ForcedPauseReason.Menu);
            // With Menu resumed and Tutorial still held, the reason shown is Tutorial and the time
            // scale stays at zero.
            Assert.Equal((true, ForcedPauseReason.Tutorial, 0f), (tick.IsPaused, tick.ForcedPauseReason.Value, tick.TimeScale));
            tick.ForceResume(ForcedPauseReason.Tutorial);
            Assert.False(tick.IsPaused);

            tick.Pause();
            // A forced pause and resume on top of the player's own pause leaves the player's pause
            // in place, and the player can still resume.
            tick.ForcePause(ForcedPauseReason.Saving);
            tick.ForceResume(ForcedPauseReason.Saving);
            Assert.True(tick.IsPaused);
            Assert.True(tick.CanResume);
            tick.PauseOrResume();
            // Only real changes are emitted: false on subscribe, true at the first forced pause,
            // false when the last reason is resumed, then true and false for the player's pause
            // and resume; the stacked and nested pauses add nothing.
            Assert.Equal(new[] { false, true, false, true, false }, states);
        }

        [Fact]
        public void TheSpeedGoesUpToTheHighestNormalLevelAndBeyondOnlyAsACheat()
        {
            var tick = new Tick();
            // The clock starts at the slowest level, so there is nothing to decrease to.
            Assert.False(tick.CanDecreaseSpeedLevel);
            float slowest = tick.TickTime;

            tick.IncreaseSpeedLevel();
            tick.IncreaseSpeedLevel();
            Assert.Equal(Tick.HighestNormalSpeedLevel, tick.SpeedLevel);
            // At the highest normal level a round takes a third of the time it takes at the
            // slowest level.
            Assert.Equal(slowest / 3f, tick.TickTime, 5);
            Assert.True(tick.NextSpeedLevelRequiresCheats);

            tick.IncreaseSpeedLevel();
            tick.IncreaseSpeedLevel();
            // Levels count from 1 (the restore test reads 2 after one increase), so two more
            // increases land on Speeds.Count, the last level, past which nothing can be increased.
            Assert.Equal(Tick.Speeds.Count, tick.SpeedLevel);
            Assert.False(tick.CanIncreaseSpeedLevel);
            tick.Pause();
            // Pausing forces the time scale to zero even at a cheat speed.
            Assert.Equal(0f, tick.TimeScale);
        }

        [Fact]
        public void ScheduledWorkRunsInItsOrderAndWorkItSchedulesWaitsForTheNextRun()
        {
            // Work scheduled while ExecuteAll is running waits for the next ExecuteAll, so "c" is
            // missing after the first call and comes last after the second.
            var scheduler = new TickScheduler();
            var done = new List<string>();
            scheduler.Schedule(() =>
            {
                done.Add("a");
                scheduler.Schedule(() => done.Add("c"));
            });
            scheduler.Schedule(() => done.Add("b"));

            scheduler.ExecuteAll();
            Assert.Equal(new[] { "a", "b" }, done);
            scheduler.ExecuteAll();
            Assert.Equal(new[] { "a", "b", "c" }, done);
        }

        [Fact]
        public void TheRunIsSavedAtTheEndOfEveryDayTheChosenOptionNames()
        {
            EngineThread.Run(() =>
            {
                var run = new RunServices(NewFolder());
                var options = new AutoSaveOptionRepository(new InMemoryPlayerPrefs());
                var autoSave = new AutoSaveService(options, new WorldSaveGameService(new List<IPersistentService> { run.Tick }, run.Storage, run.SaveGames, new UIElementService()));
                var savedDays = new List<int>();

                // Every three days over six days must give saves on days 3 and 6. Deleting each
                // save right after reading it lets HasSaveGame catch the next one on its own.
                options.SetAutoSaveOption(AutoSaveOption.EveryThreeDays);
                Ticks(run.Tick.Tick, 6 * Tick.RoundsPerDay, tick =>
                {
                    RunUntilDone(autoSave.Tick(tick));
                    if (run.Storage.HasSaveGame)
                    {
                        // The saved round divided by RoundsPerDay turns each save back into the
                        // day count at which it was written.
                        savedDays.Add(SaveGame.FromJson(run.Storage.LoadSaveGame()).GameData.tick.Round / Tick.RoundsPerDay);
                        run.Storage.DeleteSaveGame();
                    }
                });
                Assert.Equal(new[] { 3, 6 }, savedDays);

                options.SetAutoSaveOption(AutoSaveOption.Off);
                // With autosave off, seven more days of rounds leave no save at all.
                Ticks(run.Tick.Tick, 7 * Tick.RoundsPerDay, tick => RunUntilDone(autoSave.Tick(tick)));
                Assert.False(run.Storage.HasSaveGame);
            });
        }

        [Fact]
        public void ARestoredSaveContinuesTheRunAsItWasSaved()
        {
            EngineThread.Run(() =>
            {
                string folder = NewFolder();
                var saved = new RunServices(folder);
                // Stats see every round through DoTick, so one full day and five rounds are
                // recorded before the save.
                Ticks(saved.Tick.Tick, Tick.RoundsPerDay + 5, saved.Stats.DoTick);
                saved.Tick.Tick.IncreaseSpeedLevel();
                // Sets the play time to 100 seconds; the restored value is then accepted anywhere
                // from 100 to 200 seconds.
                saved.Run.Run.Restore(100f);
                saved.Tiers.Tiers[0].Unlock();
                saved.Tutorials.Continue();
                saved.Accounts.Center.Add(ResourceType.Copper, 12f);
                saved.SpawnAgents(2);
                saved.Agents.AliveAgents[1].SetCondition(AgentCondition.Insane, true);
                // The first agent dies and the second, marked insane, is the only one alive, so
                // after the restore the single survivor must carry the insane condition while the
                // stats still count two agents.
                saved.Agents.AliveAgents[0].Die();
                RunUntilDone(saved.Save());

                // A second set of services on the same folder reads back what the first one wrote,
                // so nothing can leak through shared objects.
                var restored = new RunServices(folder);
                Assert.True(restored.Restore());

                Tick tick = restored.Tick.Tick;
                Assert.Equal((Tick.RoundsPerDay + 5, 2), (tick.Round, tick.SpeedLevel));
                Assert.InRange(restored.Run.Run.RunPlayTimeInSeconds, 100f, 200f);
                Assert.Equal(new[] { true, false }, restored.Tiers.Tiers.Select(tier => tier.IsUnlocked));
                Assert.Equal(TutorialStepId.BuildTent, restored.Tutorials.ActiveTutorial.CurrentStep.Id);
                Assert.Equal(SaveGameStatus.Loaded, restored.SaveGames.Status.Value);
                GameStats stats = restored.Stats.GameStats;
                // Twelve copper added to the centre account before saving comes back as twelve
                // resources produced in the stats.
                Assert.Equal((2, 12), (stats.TotalNumberOfAgents, stats.ResourcesProduced));
                Assert.True(restored.Agents.AliveAgents.Single().HasCondition(AgentCondition.Insane));
            });
        }

        [Fact]
        public void TheTutorialsGoOnAsOneActiveTutorialUntilTheyAreFinished()
        {
            TutorialsService tutorials = new RunServices(NewFolder()).Tutorials;
            var active = new List<ITutorial>();
            var steps = new List<TutorialStepId>();
            tutorials.OnActiveTutorialChangedAsObservable().Subscribe(active.Add);
            ITutorial tutorial = tutorials.ActiveTutorial;
            // The first step comes from the current value given on subscribe, and each Continue
            // adds the next one.
            tutorial.OnChangedAsObservable().Subscribe(changed => steps.Add(changed.CurrentStep.Id));

            tutorials.Continue();
            tutorials.Continue();
            tutorials.Finish();

            // One tutorial object carries the steps of both definitions, moving from BuildTent of
            // the first to BuildLumberCamp of the second.
            Assert.Equal(new[] { TutorialStepId.Welcome, TutorialStepId.BuildTent, TutorialStepId.BuildLumberCamp }, steps);
            // The active tutorial stays the same object until Finish replaces it with null.
            Assert.Equal(new[] { tutorial, null }, active);
        }

        [Fact]
        public void ABrokenOrMissingSaveIsNotRestored()
        {
            string folder = NewFolder();
            var run = new RunServices(folder);
            // With no file in the folder, Restore is false.
            Assert.False(run.Restore());

            // Unreadable JSON, a save without a tick, and a tick whose round is a string must each
            // make Restore return false.
            foreach (string content in new[] { "{ not json", "{\"version\":\"1.0.0\",\"gameData\":{\"run\":{}}}",
                         "{\"version\":\"1.0.0\",\"gameData\":{\"tick\":{\"round\":\"abc\"}}}" })
            {
                File.WriteAllText(Path.Combine(folder, "savegame.json"), content);
                Assert.False(run.Restore());
            }

            // Even a save whose tick reads as a number is rejected with these run fields, and the
            // status never reaches Loaded.
            File.WriteAllText(Path.Combine(folder, "savegame.json"), "{\"version\":\"1.0.0\",\"gameData\":{\"tick\":{\"round\":3},\"run\":{\"tutorialIndex\":0,\"tutorialStepIndex\":-1}}}");
            Assert.False(run.Restore());
            Assert.NotEqual(SaveGameStatus.Loaded, run.SaveGames.Status.Value);
        }

        [Fact]
        public void TheRunIsLostWithItsLastMemberOrEndedByThePlayerOnceAndShowsTheResult()
        {
            var run = new RunServices(NewFolder());
            var uiElements = new UIElementService();
            var game = new GameService(uiElements, run.Agents);
            var endings = new List<SuccessStatus>();
            game.OnGameOverAsObservable().Subscribe(endings.Add);
            run.SpawnAgents(2);
            // With one of two agents gone, the run is still running.
            run.Agents.LetRandomAgentDisappear(DisappearingReason.Unknown);
            Assert.Equal(GameStatus.Running, game.GameStatus);

            run.Agents.LetRandomAgentDisappear(DisappearingReason.Unknown);
            // The last agent disappearing already ends the run as a defeat; the EndRun call after
            // it adds no second ending, as the single entry in endings shows.
            game.EndRun();

            Assert.Equal((GameStatus.GameOver, SuccessStatus.Defeat), (game.GameStatus, game.SuccessStatus));
            Assert.Equal(new[] { SuccessStatus.Defeat }, endings);
            // Either result window counts as showing the result.
            Assert.True(uiElements.IsVisible(UIElementId.ResultWindow) || uiElements.IsVisible(UIElementId.ResultWindowDisclaimer));
            var abandoned = new GameService(new UIElementService(), new RunServices(NewFolder()).Agents);
            // A run with no agents spawned and ended by the player counts as abandoned, not as a
            // defeat.
            abandoned.EndRun();
            Assert.Equal(SuccessStatus.Abandoned, abandoned.SuccessStatus);
        }

        [Fact]
        public void TheScoreCountsFullDaysAllMembersSurvivorsAndWhatCameInOnceTheRunIsUnderWay()
        {
            var run = new RunServices(NewFolder());
            // These 50 copper arrive before the first round and do not count as produced.
            run.Accounts.Center.Add(ResourceType.Copper, 50f);
            run.SpawnAgents(3);
            // Two full days and one round pass, so the stats count two days survived.
            Ticks(run.Tick.Tick, 2 * Tick.RoundsPerDay + 1, run.Stats.DoTick);

            run.Agents.AliveAgents[1].Die();
            // After the clock has run, 4.5 and 3 copper added across two accounts count as 7, with
            // the fraction dropped, and removing 30 takes nothing off.
            run.Accounts.Center.Add(ResourceType.Copper, 4.5f);
            run.Accounts.Center.Remove(ResourceType.Copper, 30f);
            run.Accounts.GetAccount(QuadrantId.North).Add(ResourceType.Copper, 3f);

            GameStats stats = run.Stats.GameStats;
            Assert.Equal((2, 3, 2, 0, 7), (stats.DaysSurvived, stats.TotalNumberOfAgents, stats.AgentsSurvived, stats.NumberOfBuildingUpgrades, stats.ResourcesProduced));
            // The score is the plain sum of days survived, all agents, survivors and resources
            // produced: 2 + 3 + 2 + 7 = 14, with zero upgrades.
            Assert.Equal(2 + 3 + 2 + 7, stats.Score);
        }
    }
}
