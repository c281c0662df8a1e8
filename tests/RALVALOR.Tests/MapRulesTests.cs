/*
 * Checks the map's core services directly, without a running game: map types and generation, tile
 * neighbours, exploration, quadrant setup costs, resource growth, water, weather and sunlight.
 * Small maps are written as JSON quadrants, each with a q and r origin and rows of one-letter tile
 * codes, and Map turns them into a PlaygroundMap. PlacedTiles builds a TileService over such a
 * map, with a growth balancing, and places its tiles; the other services are then built on top of
 * it. Balancing comes either from the bundled JSON assets through Data or inline, and TickAt makes
 * a Tick at a chosen round.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Maps.Generators.Parameters;
using RALVALOR.Core.Maps.Shapes;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Configuration.Scriptables;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of the map: its tiles and quadrants, exploration, growth, water, weather and the time of day.
    /// </summary>
    public class MapRulesTests
    {
        /// <summary>
        /// Seven tiles in rows of two, three and two, all in the Center quadrant at q 0, r 0. The
        /// origin has all six neighbours on this map.
        /// </summary>
        private const string Home = "{\"quadrant\": \"Center\", \"q\": 0, \"r\": 0, \"rows\": [\"PF\", \"PPP\", \"FP\"]}";
        /// <summary>
        /// North's origin is (-1, 3). West and North give the tests quadrants beyond Center to
        /// explore and set up.
        /// </summary>
        private const string North = "{\"quadrant\": \"North\", \"q\": -1, \"r\": 3, \"rows\": [\"RP\", \"PCP\", \"PP\"]}";
        private const string West = "{\"quadrant\": \"West\", \"q\": -2, \"r\": -1, \"rows\": [\"MP\", \"PTP\", \"PP\"]}";

        /// <summary>
        /// Creates a T and overwrites its fields from the JSON file under assets/data beside the
        /// test binaries. Fields missing from the JSON keep their defaults.
        /// </summary>
        private static T Data<T>(string file) where T : ScriptableObject
        {
            var scriptable = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "assets", "data", file)), scriptable);
            return scriptable;
        }

        private static IMap Map(params string[] quadrants)
        {
            // Doubled braces in the interpolated string are literal braces, so Map(Home) yields
            // {"playground": {"quadrants": [Home]}}.
            return new PlaygroundMap(JsonUtility.FromJson<MapConfiguration>($"{{\"playground\": {{\"quadrants\": [{string.Join(",", quadrants)}]}}}}"));
        }

        private static TileService PlacedTiles(IMap map, string growth = "{}")
        {
            // The growth balancing defaults to "{}", which leaves every GrowingResourcesBalancing
            // field at its default.
            var tiles = new TileService(map, JsonUtility.FromJson<GrowingResourcesBalancing>(growth), new PositionService(),
                new Given<IBuildingService>(new BuildingService(new ResourceAccountService())));
            tiles.PlaceTiles();
            return tiles;
        }

        /// <summary>
        /// Increments a fresh Tick round times, so TickAt(0) is the unincremented tick. The cost
        /// grows linearly with round.
        /// </summary>
        private static Tick TickAt(int round)
        {
            var tick = new Tick();
            for (var i = 0; i < round; i++)
            {
                tick.Increment();
            }

            return tick;
        }

        [Fact]
        public void EachMapTypeGivesAMapOfAllQuadrantsAndTileTypesWithOneTileAPosition()
        {
            // The configuration is bound as an instance and then overwritten in place inside the
            // loop, so the factory and the container share one object.
            MapConfiguration configuration = Data<ScriptableMap>("mapConfiguration.json").Map;
            var container = new DiContainer();
            container.Bind<MapConfiguration>().FromInstance(configuration);
            container.Bind<MapGeneratorParameter>().FromInstance(Data<ScriptableMapGenerator>("mapGenerator.json").Parameter);
            // A fixed seed string keeps the generated map the same on every run.
            container.Bind<RandomService>().FromInstance(new RandomService("test"));
            container.Bind<PlaygroundMap>().AsSingle();
            container.Bind<GameplayMap>().AsSingle();
            container.Bind<LateGameMap>().AsSingle();
            container.Bind<BalancingMap>().AsSingle();
            container.Bind<GeneratedMap>().AsSingle();

            foreach (MapType type in Enum.GetValues<MapType>())
            {
                // Overwrites only the type field and keeps the rest of the loaded configuration.
                JsonUtility.FromJsonOverwrite($"{{\"type\": \"{type}\"}}", configuration);
                IReadOnlyList<MapTile> tiles = new MapTypeFactory(configuration, container).Create().Tiles;

                // No two tiles share a position.
                Assert.Equal(tiles.Count, tiles.Select(tile => tile.Position).Distinct().Count());
                // Every quadrant id must appear. The tile ids are ordered because Enum.GetValues
                // lists values in ascending order.
                Assert.Equal(Enum.GetValues<QuadrantId>().Distinct(), tiles.Select(tile => tile.QuadrantId).Distinct().OrderBy(id => id));
                // Every tile type except None must appear.
                Assert.Equal(Enum.GetValues<TileType>().Distinct().Where(tileType => tileType != TileType.None),
                    tiles.Select(tile => tile.Type).Distinct().OrderBy(tileType => tileType));
                // The tile count must be between 100 and 400, inclusive.
                Assert.InRange(tiles.Count, 100, 400);
            }
        }

        [Fact]
        public void AGeneratedMapIsTheSameForTheSameSeedAndDiffersForAnother()
        {
            MapGeneratorParameter parameter = Data<ScriptableMapGenerator>("mapGenerator.json").Parameter;
            // Joins each tile's position, type, style and quadrant into one string, so any change
            // in the layout changes the result.
            string Layout(string seed) => string.Join(" ", GeneratedMap.Generate(parameter, seed).Select(tile => $"{tile.Position}{tile.Type}{tile.Style}{tile.QuadrantId}"));

            Assert.Equal(Layout("ralvalor"), Layout("ralvalor"));
            Assert.NotEqual(Layout("ralvalor"), Layout("another"));
        }

        [Fact]
        public void TilesAtTheMapsEdgeHaveOnlyTheNeighboursOnTheMap()
        {
            TileService tiles = PlacedTiles(Map(Home));
            // (-1, 1) is a corner of Home with three neighbours on the map. Assert.Equal also
            // checks their order, and the corner's up-left neighbour lies off the map.
            var corner = new Position(-1, 1);

            Assert.Equal(6, tiles.Get(Position.Origin).NeighbouringTilesExclusive.Count);
            Assert.Equal(new[] { new Position(0, 1), Position.Origin, new Position(-1, 0) },
                tiles.Get(corner).NeighbouringTilesExclusive.Select(tile => tile.Position));
            Assert.False(tiles.Exists(corner.UpLeft));
        }

        [Fact]
        public void ExplorationRevealsAPositionOnceAndItsEventFiresOnce()
        {
            IMap map = Map(Home, North);
            var exploration = new TileExplorationService(PlacedTiles(map));
            var explored = new List<ExplorationStatusChangedResult>();
            var ready = 0;
            // ready counts the ready signals, and explored collects each status change.
            exploration.OnExplorationReadyAsObservable().Subscribe(_ => ready++);
            exploration.OnPositionExploredAsObservable().Subscribe(explored.Add);
            var position = new Position(-1, 3);

            // The second identical call must change nothing: no second change event and no second
            // ready signal.
            exploration.SetStatus(new[] { position }, TileExplorationStatus.Explored);
            exploration.SetStatus(new[] { position }, TileExplorationStatus.Explored);

            Assert.Equal(1, ready);
            Assert.Single(explored);
            Assert.Equal((TileExplorationStatus.Hidden, TileExplorationStatus.Explored), (explored[0].From, explored[0].To));
            Assert.Contains(position, exploration.ExploredPositions);
            Assert.DoesNotContain(position, exploration.HiddenPositions);

            // Revealing QuadrantIdRegister.Main must make exactly the Center tiles visible. Both
            // sides are sorted by Q, then R, so their order does not matter.
            exploration.Reveal(QuadrantIdRegister.Main);
            Assert.Equal(map.Tiles.Where(tile => tile.QuadrantId == QuadrantId.Center).Select(tile => tile.Position).OrderBy(p => p.Q).ThenBy(p => p.R),
                exploration.VisiblePositions.OrderBy(p => p.Q).ThenBy(p => p.R));
        }

        [Fact]
        public void AQuadrantsSetupPaysItsCostAndIsRefusedWhenItCannotBePaid()
        {
            IMap map = Map(Home, North, West);
            TileService tiles = PlacedTiles(map);
            var exploration = new TileExplorationService(tiles);
            var accounts = new ResourceAccountService();
            // Setting up needs no exploration and costs 5 influence and 10 wood.
            var balancing = JsonUtility.FromJson<QuadrantsBalancing>("{\"explorationRateToSetupOutpost\": 0, \"influenceToSendOutpostCaravan\": 5, " +
                                                                     "\"resourcesForOutpostCaravan\": {\"amounts\": [{\"type\": \"Wood\", \"amount\": 10}]}}");
            var quadrants = new QuadrantService(map, balancing, tiles, exploration,
                new SectorExplorationService(tiles, exploration, new MapShapeService(map)), new ResourceClusterService(tiles, balancing), accounts);
            // 15 wood and 5 influence pay for exactly one setup.
            accounts.Center.Add(ResourceType.Wood, 15);
            accounts.Center.Add(ResourceType.Influence, 5);

            quadrants.GetQuadrant(QuadrantId.North).PayCostAndPrepareToSetup();

            Assert.Equal(QuadrantStatus.Discovered, quadrants.GetQuadrant(QuadrantId.North).Status);
            // 15 - 10 leaves exactly 5 wood, so Has(5) holds and Has(6) does not. All 5 influence
            // is spent.
            Assert.True(accounts.Center.Has(ResourceType.Wood, 5) && !accounts.Center.Has(ResourceType.Wood, 6));
            Assert.False(accounts.Center.Has(ResourceType.Influence, 1));
            // With 0 influence and 5 of the 10 wood left, West is refused. The throwing call must
            // leave West's status and the wood unchanged.
            IQuadrant west = quadrants.GetQuadrant(QuadrantId.West);
            Assert.False(west.CanSetupForOutpostCaravan);
            Assert.Throws<InvalidOperationException>(west.PayCostAndPrepareToSetup);
            Assert.Equal(QuadrantStatus.LockedButVisible, west.Status);
            Assert.True(accounts.Center.Has(ResourceType.Wood, 5));
        }

        [Fact]
        public void ResourcesGrowWithTicksUpToTheirMaximumAndShrinkWhenHarvested()
        {
            // Trees cap at 2 with ticksToGrow 3. The tile at (0, 1) starts full, while the origin
            // holds no resources.
            TileService tiles = PlacedTiles(Map(Home), "{\"trees\": {\"maximum\": 2, \"ticksToGrow\": 3}}");
            var trees = tiles.Get(new Position(0, 1)).Resources.Trees;
            var counts = new List<int>();
            trees.OnCountChangedAsObservable().Subscribe(change => counts.Add(change.NewCount));
            Assert.Equal(2, trees.Count);
            Assert.Equal(0, tiles.Get(Position.Origin).Resources.Count);

            // Begin and end harvesting, called with the same first argument, lower the count from
            // 2 to 1, the first recorded change.
            trees.BeginHarvesting(7, 1);
            trees.EndHarvesting(7);
            // Nine ticks bring the trees back up once to their maximum of 2, and then growth
            // stops. counts therefore ends 1, 2 with no third entry.
            for (var round = 1; round <= 9; round++)
            {
                tiles.DoTick(TickAt(0));
            }

            Assert.Equal(new[] { 1, 2 }, counts);
            Assert.Equal(2, trees.Count);
        }

        [Fact]
        public void WaterLevelChangesFloodAndDryTiles()
        {
            TileService tiles = PlacedTiles(Map(Home));
            var water = new WaterService(tiles);
            var changes = new List<Tuple<WaterLevel, WaterLevel>>();
            tiles.Get(Position.Origin).TileWater.OnWaterLevelChangedAsObservable().Subscribe(changes.Add);

            // As the recorded changes show, the first call still emits a change from None to None
            // at the origin; the second raises every tile to Low.
            water.RaiseWaterLevels(1f);
            water.RaiseWaterLevels(1f, WaterLevel.Low);

            Assert.All(tiles.Tiles, tile => Assert.Equal(WaterLevel.Low, tile.TileWater.WaterLevel));
            // All seven Home tiles form one water cluster.
            Assert.Equal(7, Assert.Single(water.WaterClusters).Positions.Count);

            water.LowerWaterLevels();

            Assert.All(tiles.Tiles, tile => Assert.Equal(WaterLevel.None, tile.TileWater.WaterLevel));
            Assert.Empty(water.WaterClusters);
            Assert.Equal(new[] { (WaterLevel.None, WaterLevel.None), (WaterLevel.None, WaterLevel.Low), (WaterLevel.Low, WaterLevel.None) },
                changes.Select(change => (change.Item1, change.Item2)));
        }

        [Fact]
        public void WeatherChangesFireOnWeatherChangedTheWeatherWanesDayByDayAndAClearDayBringsWeatherByItsChance()
        {
            // The only configured weather has a chance per day of 1. After the clear day, the next
            // change starts Rain.
            var weather = new WeatherService(JsonUtility.FromJson<RALVALOR.Core.Balancings.Balancing>(
                "{\"weather\": {\"weathers\": [{\"type\": \"LightRain\", \"chancePerDay\": 1}]}}"));
            var changes = new List<(WeatherType, WeatherType, WeatherStatus, bool)>();
            weather.OnWeatherChangedAsObservable().Subscribe(change => changes.Add(change));

            // Rain starts from Clear. Starting Storm without the flag records a Stop from Rain,
            // and starting it again with the flag true records a Continue.
            weather.Start(WeatherType.Rain, false, 2f);
            weather.Start(WeatherType.Storm, false, 3f);
            weather.Start(WeatherType.Storm, true, 2f);
            // Ticks at the last round of day one and at the first round of day two; after these,
            // the intensity reads 1.
            weather.DoTick(TickAt(Tick.RoundsPerDay - 1));
            weather.DoTick(TickAt(Tick.RoundsPerDay));
            Assert.Equal(1f, weather.Intensity);
            // By the second day boundary the weather has run out and is Clear again.
            weather.DoTick(TickAt(2 * Tick.RoundsPerDay));
            Assert.Equal(WeatherType.Clear, weather.Current);
            // At the next boundary, the clear day brings in the configured weather.
            weather.DoTick(TickAt(3 * Tick.RoundsPerDay));

            Assert.Equal(new[]
            {
                (WeatherType.Clear, WeatherType.Rain, WeatherStatus.Start, false),
                (WeatherType.Rain, WeatherType.Storm, WeatherStatus.Stop, false),
                (WeatherType.Rain, WeatherType.Storm, WeatherStatus.Continue, false),
                (WeatherType.Storm, WeatherType.Clear, WeatherStatus.Stop, false),
                (WeatherType.Clear, WeatherType.Rain, WeatherStatus.Start, false)
            }, changes);
            Assert.Equal(1f, weather.Intensity);
        }

        [Fact]
        public void TheTimeOfDayFollowsTheTick()
        {
            // Only the time of day is observed. The disaster service is built with empty
            // definitions and null for its other arguments.
            var sunlight = new SunlightService(new TickService(), new DisasterService(new DisasterDefinitions(), new LocustHiveService(null, new DisasterDefinitions()), null, null, null, null, null, null, null, null, null));
            var times = new List<TimeOfDay>();
            sunlight.OnTimeOfDayChangedAsObservable().Subscribe(times.Add);

            // Hours become rounds through RoundsPerHour, and 24 + 6 is six o'clock on the second
            // day. The expected list has one entry per hour: 4 Night, 5 Dawn, 8 Normal, 12 Noon,
            // 19 Dusk, 21 Night, 30 Dawn.
            foreach (int hour in new[] { 4, 5, 8, 12, 19, 21, 24 + 6 })
            {
                sunlight.DoTick(TickAt(hour * Tick.RoundsPerHour));
            }

            Assert.Equal(new[] { TimeOfDay.Night, TimeOfDay.Dawn, TimeOfDay.Normal, TimeOfDay.Noon, TimeOfDay.Dusk, TimeOfDay.Night, TimeOfDay.Dawn }, times);
        }
    }
}
