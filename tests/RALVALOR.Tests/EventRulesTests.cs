/*
 * These tests build the core services by hand over a small all-plain map and feed them event,
 * notification and disaster definitions parsed from JSON with JsonUtility. They advance one shared
 * Tick through TickUntil, which calls each service's DoTick in a given order. Emissions from the
 * services' observables are collected into lists, so the assertions check both what happened and
 * in which order. xUnit makes a new instance for each test, so every test gets fresh accounts,
 * tiles, deductions, weather and tick.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Messages.Events;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Locust.Selection;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Time;
using UniRx;
using UnityEngine;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of events, notifications, disasters and locust hives.
    /// </summary>
    [Collection(EngineCollection.Name)]
    public class EventRulesTests
    {
        /// <summary>
        /// The map is a 7 by 7 block with q and r from -3 to 3, which gives 49 Plain tiles, all in
        /// the Center quadrant.
        /// </summary>
        private sealed class Map : IMap
        {
            public IReadOnlyList<MapTile> Tiles { get; } = (
                from q in Enumerable.Range(-3, 7)
                from r in Enumerable.Range(-3, 7)
                select new MapTile(new Position(q, r), TileType.Plain, QuadrantId.Center, default, default)).ToList();
        }

        private readonly ResourceAccountService _accounts = new();
        private readonly ResourceDeductionOverTimeService _deductions;
        private readonly TileService _tiles;
        /// <summary>
        /// This is the single clock that every ticked service reads. TickUntil is the only place it
        /// is advanced.
        /// </summary>
        private readonly Tick _tick = new();
        private readonly WeatherService _weather = new(new RALVALOR.Core.Balancings.Balancing());

        public EventRulesTests()
        {
            _deductions = new ResourceDeductionOverTimeService(_accounts);
            _tiles = new TileService(new Map(), new GrowingResourcesBalancing(), new PositionService(),
                new Given<IBuildingService>(new BuildingService(_accounts)));
            // Placing the tiles once here gives every test the map's 49 tiles before any hive or
            // water code reads them.
            _tiles.PlaceTiles();
        }

        private EventService Events(string events)
        {
            // The comma-separated event objects are wrapped into an events array, and the doubled
            // braces stay literal in the interpolated string. For example, Events("{\"id\":
            // \"a\"}") parses {"events": [{"id": "a"}]}. Only the enabled events reach the
            // service.
            var definitions = JsonUtility.FromJson<EventDefinitions>($"{{\"events\": [{events}]}}");
            var balancing = JsonUtility.FromJson<EventsBalancing>("{\"daysBetweenWeightedEvents\": 100}");
            return new EventService(definitions.EnabledEvents, balancing, new AgentService(null, new BasicTraitsBalancing(), new TribeBalancing(), new Modifiers()), _accounts);
        }

        private LocustHiveService Hives()
        {
            return new LocustHiveService(_tiles, new DisasterDefinitions());
        }

        private (DisasterService Disasters, NotificationService Notifications, SelectedLocustHiveService Selection, LocustHiveService Hives)
            Disasters(string disaster)
        {
            // The disaster objects are wrapped in the same way. The notification list holds just
            // the two ids that the disaster tests look for.
            var definitions = JsonUtility.FromJson<DisasterDefinitions>($"{{\"disasters\": [{disaster}]}}");
            var notifications = new NotificationService(JsonUtility.FromJson<NotificationDefinitions>(
                "{\"notifications\": [{\"id\": \"DisasterTriggered\"}, {\"id\": \"LocustHivesSpawned\"}]}").Instances);
            var hives = new LocustHiveService(_tiles, definitions);
            var selection = new SelectedLocustHiveService(hives);
            // The disaster service shares _tiles, _weather, _deductions and _accounts with the
            // test. That sharing is how water levels, weather, food and deductions can be asserted
            // directly.
            var disasters = new DisasterService(definitions, hives, new WaterService(_tiles), new AgentService(null, new BasicTraitsBalancing(), new TribeBalancing(), new Modifiers()), _accounts,
                notifications, selection, _deductions, null, _tiles, _weather);
            return (disasters, notifications, selection, hives);
        }

        /// <summary>
        /// Ticks the services in the order the installer binds them up to the round.
        /// </summary>
        private void TickUntil(int round, params ITimeDependent[] services)
        {
            // The loop increments before ticking, so each service sees every round after the
            // current one, up to and including round, exactly once and in the array's order. From
            // round 3, TickUntil(5, a, b) runs a then b for round 4, then for round 5. At or past
            // round, it does nothing.
            while (_tick.Round < round)
            {
                _tick.Increment();
                foreach (ITimeDependent service in services)
                {
                    service.DoTick(_tick);
                }
            }
        }

        [Fact]
        public void AnEventTriggersOnceFromTheStartOfItsDayWhenItsConditionsHold()
        {
            EventService events = Events(
                "{\"id\": \"harvest\", \"day\": 2, \"conditions\": [{\"type\": \"MinimumResource\", \"resourceType\": \"Food\", \"amount\": 10}]}," +
                "{\"id\": \"feast\", \"day\": 2, \"conditions\": [{\"type\": \"MinimumResource\", \"resourceType\": \"Food\", \"amount\": 50}]}");
            var triggered = new List<(string, int)>();
            events.OnTriggeredAsObservable().Subscribe(evt => triggered.Add((evt.EventDefinition.Id.ToString(), _tick.Round)));
            // Ten food meets harvest's minimum of 10 but not feast's 50.
            _accounts.Center.Add(ResourceType.Food, 10);

            TickUntil(Tick.RoundsPerDay + 10, events);
            _accounts.Center.Add(ResourceType.Food, 40);
            // Feast's food reaches 50 ten rounds into day 2. The expected list still records it at
            // 2 * RoundsPerDay, the next day's start, and each event appears once even though its
            // condition keeps holding.
            TickUntil(3 * Tick.RoundsPerDay, events);

            Assert.Equal(new[] { ("harvest", Tick.RoundsPerDay), ("feast", 2 * Tick.RoundsPerDay) }, triggered);
        }

        [Fact]
        public void AnOptionIsFailedOrHiddenWhileItsConditionsFailAndItsEffectsApplyOnceWhenChosen()
        {
            EventService events = Events(
                "{\"id\": \"offer\", \"options\": [" +
                "{\"option\": \"A\", \"conditions\": [{\"type\": \"MinimumResource\", \"resourceType\": \"Food\", \"amount\": 10}]," +
                " \"effects\": [{\"type\": \"ChangeResource\", \"resourceType\": \"Food\", \"amount\": -10}, {\"type\": \"TriggerEvent\", \"eventId\": \"thanks\"}]}," +
                "{\"option\": \"B\", \"hiddenIfFailed\": true, \"conditions\": [{\"type\": \"MinimumResource\", \"resourceType\": \"Wood\", \"amount\": 5}]}," +
                "{\"option\": \"C\"}]}," +
                "{\"id\": \"thanks\"}");
            IEvent offer = events.Events[0];
            var triggered = new List<string>();
            var chosen = new List<EventOption>();
            events.OnTriggeredAsObservable().Subscribe(evt => triggered.Add(evt.EventDefinition.Id.ToString()));
            offer.OnOptionChosenAsObservable().Subscribe(chosen.Add);

            events.ShowEvent(new EventId("offer"));
            // With no food or wood, A is shown as failed and B is hidden because of
            // hiddenIfFailed. C has no conditions and counts as fulfilled.
            Assert.Equal(EventOptionConditionEvaluationResult.Failed, offer.EvaluateOptionCondition(EventOption.A));
            Assert.Equal(EventOptionConditionEvaluationResult.Hidden, offer.EvaluateOptionCondition(EventOption.B));
            Assert.Equal(EventOptionConditionEvaluationResult.Fulfilled, offer.EvaluateOptionCondition(EventOption.C));
            // Choosing a failed option applies nothing and emits nothing, as the empty chosen list
            // shows.
            offer.ChooseOption(EventOption.A);
            Assert.Empty(chosen);

            _accounts.Center.Add(ResourceType.Food, 25);
            // With 25 food, the first choice takes 10, leaving 15, and triggers thanks. The second
            // choice changes neither the food nor the lists, so an option's effects apply once.
            offer.ChooseOption(EventOption.A);
            offer.ChooseOption(EventOption.A);

            Assert.Equal(15, _accounts.Center.Amount(ResourceType.Food));
            Assert.Equal(new[] { "offer", "thanks" }, triggered);
            Assert.Equal(new[] { EventOption.A }, chosen);
        }

        [Fact]
        public void AnEventOpenAtTheSaveOpensAgainOnceTheRunIsRestoredAndOneAnsweredDoesNot()
        {
            const string definitions = "{\"id\": \"gift\", \"day\": 1, \"options\": [{\"option\": \"A\"}]}, {\"id\": \"visitors\", \"day\": 2}";
            EventService events = Events(definitions);
            TickUntil(1, events);
            events.Events[0].ChooseOption(EventOption.A);
            // Gift was answered on day 1, and visitors is still open when the run reaches round
            // RoundsPerDay and is written to saved.
            TickUntil(Tick.RoundsPerDay, events);
            var saved = new GameData();
            events.WriteTo(saved);

            EventService restored = Events(definitions);
            var triggered = new List<string>();
            restored.OnTriggeredAsObservable().Subscribe(evt => triggered.Add(evt.EventDefinition.Id.ToString()));
            restored.ReadFrom(saved);
            // The shared TickScheduler's pending work is run here so that anything the restore set
            // up is carried out before the check.
            TickScheduler.Instance.ExecuteAll();

            // Only the unanswered visitors event triggers again; the answered gift does not.
            Assert.Equal(new[] { "visitors" }, triggered);
        }

        [Fact]
        public void AFloodGoesThroughItsStagesInOrderRaisingThenLoweringTheWaterAndEnds()
        {
            // There are two raising stages and two lowering stages of one tick each. The last
            // stage names no highest level, and the water ends at None.
            var (disasters, _, _, _) = Disasters(
                "{\"disasterType\": \"Flood\", \"startRound\": 1," +
                " \"raiseWaterLevels\": [{\"durationInTicks\": 1, \"highestWaterLevel\": \"Low\"}, {\"durationInTicks\": 1, \"highestWaterLevel\": \"Medium\"}]," +
                " \"lowerWaterLevels\": [{\"durationInTicks\": 1, \"highestWaterLevel\": \"Low\"}, {\"durationInTicks\": 1}]}");
            var stages = new List<int>();
            var states = new List<(DisasterType, bool)>();
            var levels = new List<WaterLevel>();
            disasters.OnDisasterStageChangedAsObservable().Subscribe(stage => stages.Add(stage.Definition.Stage));
            disasters.OnDisasterStateChangedAsObservable().Subscribe(states.Add);

            for (var round = 1; round <= 5; round++)
            {
                TickUntil(round, disasters);
                // Single throws unless every tile has the same level, so this also checks that the
                // flood changes all tiles alike.
                levels.Add(_tiles.Tiles.Select(tile => tile.TileWater.WaterLevel).Distinct().Single());
            }

            // Stages 1 to 4 fall in rounds 1 to 4, round 5 adds none, and the state goes from
            // started to ended once.
            Assert.Equal(new[] { 1, 2, 3, 4 }, stages);
            Assert.Equal(new[] { WaterLevel.Low, WaterLevel.Medium, WaterLevel.Low, WaterLevel.None, WaterLevel.None }, levels);
            Assert.Equal(new[] { (DisasterType.Flood, true), (DisasterType.Flood, false) }, states);
            Assert.True(disasters.CurrentDisaster.IsEmpty);
        }

        [Fact]
        public void LocustHivesSpawnWithAClickableNotificationAndTheirWaveSwarmsEatsFoodAndClearsThem()
        {
            // The wave lasts two ticks with two hives, and its swarm lasts one tick and takes a
            // quarter of the food per hive.
            var (disasters, notifications, _, hives) = Disasters(
                "{\"disasterType\": \"Locust\", \"startRound\": 1, \"locustWaves\": [{\"durationInTicks\": 2, \"numberOfHives\": 2," +
                " \"wave\": {\"durationInTicks\": 1, \"foodLossFractionPerHive\": 0.25}}]}");
            var reasons = new List<LocustHiveDestroyReason>();
            hives.OnAnyHiveDestroyedAsObservable().Subscribe(destruction => reasons.Add(destruction.Reason));
            _accounts.Center.Add(ResourceType.Food, 100);
            IList<IResourceDeductionOverTime> eating = null;
            // eating always holds the latest list of deductions on Center food.
            _deductions.OnChangedAsObservable(QuadrantId.Center, ResourceType.Food).Subscribe(list => eating = list);

            // Deductions are ticked before disasters, in the installer's order as TickUntil
            // describes.
            TickUntil(1, _deductions, disasters);
            Assert.Equal(2, hives.Count);
            Assert.Equal(new[] { NotificationId.DisasterTriggered, NotificationId.LocustHivesSpawned },
                notifications.ActiveNotifications.Select(notification => notification.Definition.Id));
            INotification hivesNotification = notifications.ActiveNotifications[1];
            Assert.True(hivesNotification.HasClickAction);
            // Clicking the hives notification selects the first hive.
            hivesNotification.InvokeClickAction();
            Assert.True(hives.Hives[0].Tags.Contains(Tag.Selected));

            // By round 3 the swarm has begun: the weather is Locust at intensity 2, there is one
            // Locusts deduction, both hives are cleared and the hives notification is gone.
            TickUntil(3, _deductions, disasters);
            Assert.Equal((WeatherType.Locust, 2f), (_weather.Current, _weather.Intensity));
            Assert.Equal(ResourceDeductionReason.Locusts, Assert.Single(eating).Reason);
            Assert.Equal(new[] { LocustHiveDestroyReason.Cleared, LocustHiveDestroyReason.Cleared }, reasons);
            Assert.Equal(new[] { NotificationId.DisasterTriggered }, notifications.ActiveNotifications.Select(notification => notification.Definition.Id));

            // A quarter per hive times two hives is half of 100 food, leaving 50. Afterwards the
            // deduction list is empty, the weather is clear and no notification remains.
            TickUntil(4, _deductions, disasters);
            Assert.Equal(WeatherType.Clear, _weather.Current);
            Assert.Equal(50, _accounts.Center.Amount(ResourceType.Food));
            Assert.Empty(eating);
            Assert.Empty(notifications.ActiveNotifications);
        }

        [Fact]
        public void AHiveCoversFreeTilesLosesHealthAndIsDestroyedWithItsReason()
        {
            LocustHiveService hives = Hives();
            var destructions = new List<(ILocustHive, LocustHiveDestroyReason)>();
            hives.OnAnyHiveDestroyedAsObservable().Subscribe(destructions.Add);

            hives.SpawnHives(2, QuadrantId.Center);
            ILocustHive first = hives.Hives[0], second = hives.Hives[1];
            // The two hives share no position, and every tile of the first points back to that
            // hive.
            Assert.Empty(first.Positions.Intersect(second.Positions));
            Assert.All(first.Positions, position => Assert.Same(first, _tiles.Get(position).LocustHive.Value));

            // After 40 damage, 60 health is left. The next 60 destroys the hive for PlayerAction,
            // and ClearAllHives then removes the other for Cleared.
            first.Damage(40);
            Assert.Equal(60, first.Health);
            first.Damage(60);
            hives.ClearAllHives();

            Assert.Equal(new[] { (first, LocustHiveDestroyReason.PlayerAction), (second, LocustHiveDestroyReason.Cleared) }, destructions);
            // Every destroyed hive also leaves its tiles empty.
            Assert.All(_tiles.Tiles, tile => Assert.True(tile.LocustHive.IsEmpty));
        }

        [Fact]
        public void HiveSelectionGoesRoundTheHivesBothWaysAndEndsWithTheSelectedHive()
        {
            LocustHiveService hives = Hives();
            var selection = new SelectedLocustHiveService(hives);
            var selected = new List<ILocustHive>();
            selection.OnSelectionChangedAsObservable().Subscribe(change => selected.Add(change.Selected));
            hives.SpawnHives(3, QuadrantId.Center);
            List<ILocustHive> all = hives.Hives.ToList();

            selection.SelectNext();
            selection.SelectNext();
            selection.SelectPrevious();
            selection.SelectPrevious();
            Assert.True(all[2].Tags.Contains(Tag.Selected));
            all[2].Damage(1000);

            // The leading null is recorded before any selection. Next goes 0, then 1, previous
            // goes back to 0, and previous again wraps to 2. Destroying the selected hive records
            // null and removes every Selected tag.
            Assert.Equal(new[] { null, all[0], all[1], all[0], all[2], null }, selected);
            Assert.All(all, hive => Assert.False(hive.Tags.Contains(Tag.Selected)));
        }
    }
}
