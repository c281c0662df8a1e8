/*
 * Drives the monument, the eclipse and the cataclysm through the real core services on a 25-tile
 * plain map, with no engine scene. The constructor connects one ResourceAccountService,
 * AgentService, TileService and BuildingService to the monument service and the agents' behaviour
 * tree. It then places the central fire at the origin, creates the monument and commits four
 * spawned members. Each test advances one shared Tick through Run, which ticks the given services
 * and then the tree, and reads its results from UniRx observables, agent conditions and resource
 * amounts. Each test builds its own disaster service from inline JSON, so it runs only the
 * disaster it names.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Locust.Selection;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.StayOutOfWater;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness.RandomNameGenerator;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of the monument's builders, the eclipse's shock and the cataclysm's insanity and sacrifice.
    /// </summary>
    public class MonumentRulesTests
    {
        /// <summary>
        /// Every tile is a plain in the central quadrant. q and r each run over -2..2, so the map
        /// is a 5 by 5 rhombus of 25 axial positions. It holds the fire at the origin, Far, and the
        /// monument at (0, 2).
        /// </summary>
        private sealed class Map : IMap
        {
            public IReadOnlyList<MapTile> Tiles { get; } = (
                from q in Enumerable.Range(-2, 5)
                from r in Enumerable.Range(-2, 5)
                select new MapTile(new Position(q, r), TileType.Plain, QuadrantId.Center, default, default)).ToList();
        }

        /// <summary>
        /// All four members spawn here, on the map's edge two steps from the fire. The eclipse test
        /// expects its shocked members to still stand here.
        /// </summary>
        private static readonly Position Far = new(0, -2);

        private readonly ResourceAccountService _accounts = new();
        private readonly AgentService _agents;
        private readonly TileService _tiles;
        /// <summary>
        /// One wood district needs 30 wood, brought in loads of 10, so the 25 wood the first test
        /// supplies can only bring it to 25/30. Adding the hole offset (1, -1) to the monument at
        /// (0, 2) gives the punched tile (1, 1). The field is static so the cataclysm test can read
        /// the save into a second MonumentService built from the same definition.
        /// </summary>
        private static readonly MonumentDefinition Definition = JsonUtility.FromJson<MonumentDefinition>(
            "{\"districts\": [{\"type\": \"Wood\", \"requiredResources\": 30, \"builderLoad\": 10, \"constructs\": [{\"progress\": 0.5}]}]," +
            " \"altarOffset\": {\"q\": 1}, \"altarHoleOffset\": {\"q\": 1, \"r\": -1}}");
        private readonly MonumentService _monuments;
        private readonly TheFire _fire;
        private readonly AgentBehaviourTree _tree;
        private readonly Tick _tick = new();

        /// <summary>
        /// Four members far from the fire at the origin, the monument two tiles beyond it.
        /// </summary>
        public MonumentRulesTests()
        {
            // The building service shares the fixture's accounts. It is handed to the tile service
            // through Given and is the one that receives the fire.
            var buildings = new BuildingService(_accounts);
            _agents = new AgentService(new RandomNameGenerator(JsonUtility.FromJson<NameList>("{\"names\": [\"Aila\"]}")),
                new BasicTraitsBalancing(), new TribeBalancing(), new Modifiers());
            _monuments = new MonumentService(Definition, _agents);
            _tiles = new TileService(new Map(), new GrowingResourcesBalancing(), new PositionService(), new Given<IBuildingService>(buildings));
            // The 25 map tiles are placed before the fire and the monument are put on the map.
            _tiles.PlaceTiles();
            // The fire draws on the central account, which the first test fills with wood. It owns
            // the 100-tick eclipse ritual that the eclipse test starts to end the shock.
            _fire = new TheFire(Position.Origin, QuadrantId.Center, new TileWater(), new FireLightDefinition(), _accounts.Center,
                new ResourceDeductionOverTimeService(_accounts),
                new EclipseRitual(JsonUtility.FromJson<EclipseRitualDefinition>("{\"durationInTicks\": 100}"), _accounts.Center));
            buildings.PlaceBuilding(_fire, false);
            _tree = new AgentBehaviourTree(_agents, buildings, _accounts, _tiles, new SunlightService(new TickService(), null),
                new TribeBalancing(), _monuments, new LocustHiveService(_tiles, new DisasterDefinitions()), new NightHornService(),
                new StayOutOfWaterService(_tiles, new WaterService(_tiles)));
            // The monument stands two tiles from the fire, on the side opposite Far.
            _monuments.CreateMonument(new Position(0, 2));
            for (int i = 0; i < 4; i++)
            {
                _agents.SpawnAgent(Far, QuadrantId.Center);
            }

            // Spawned members join ActiveAgents only on Commit. Before it, the tree and the
            // disasters have no members to act on.
            _agents.Commit();
        }

        /// <summary>
        /// Builds a DisasterService around one inline disaster definition, with its own locust
        /// hives and the notification used when a disaster triggers. The agent, account, monument
        /// and tile services are the fixture's, so the disaster acts on the same members and
        /// monument.
        /// </summary>
        private DisasterService Disasters(string disaster)
        {
            var definitions = JsonUtility.FromJson<DisasterDefinitions>($"{{\"disasters\": [{disaster}]}}");
            var hives = new LocustHiveService(_tiles, definitions);
            return new DisasterService(definitions, hives, new WaterService(_tiles), _agents, _accounts,
                new NotificationService(JsonUtility.FromJson<NotificationDefinitions>("{\"notifications\": [{\"id\": \"DisasterTriggered\"}]}").Instances),
                new SelectedLocustHiveService(hives), new ResourceDeductionOverTimeService(_accounts), _monuments, _tiles, new WeatherService(new RALVALOR.Core.Balancings.Balancing()));
        }

        /// <summary>
        /// Each tick increments the shared _tick once, then ticks the given services in order and
        /// the behaviour tree last. A disaster's effects for a round are therefore in place before
        /// the members act. _tick is never reset, so rounds keep counting across calls within a
        /// test.
        /// </summary>
        private void Run(int ticks, params ITimeDependent[] services)
        {
            for (int i = 0; i < ticks; i++)
            {
                _tick.Increment();
                foreach (ITimeDependent service in services.Append(_tree))
                {
                    service.DoTick(_tick);
                }
            }
        }

        /// <summary>
        /// Returns a new list of the active members that currently carry the condition.
        /// </summary>
        private List<Agent> With(AgentCondition condition) => _agents.ActiveAgents.Where(agent => agent.HasCondition(condition)).ToList();

        [Fact]
        public void IdleMembersBringLoadsFromTheFireToTheActiveDistrictWhichGrowsWhileTheCentreHoldsItsResource()
        {
            IMonumentDistrict wood = _monuments.Monument.Value.Districts.Get(MonumentDistrictType.Wood);
            var builders = new List<int>();
            var progress = new List<float>();
            wood.AgentRegistration.OnBuilderRegisteredAsObservable().Subscribe(builders.Add);
            wood.OnProgressChangedAsObservable().Subscribe(progress.Add);
            // 25 wood is less than the district's 30, so its progress must stop at 25/30 rather
            // than complete.
            _accounts.Center.Add(ResourceType.Wood, 25);

            // No district is active yet, so 20 ticks must leave the wood untouched in the centre.
            Run(20);
            Assert.Equal(25f, _accounts.Center.Amount(ResourceType.Wood));
            _monuments.Monument.Value.DistrictActivity.SetActiveDistrict(MonumentDistrictType.Wood, false);
            Run(60);

            Assert.Equal(_agents.ActiveAgents.Take(3).Select(agent => agent.Id), builders);
            // After the leading 0, each value is one load brought: 10, then 20, then the last 5
            // units, each out of 30. This matches the three builders registered.
            Assert.Equal(new[] { 0f, 10f / 30, 20f / 30, 25f / 30 }, progress);
            Assert.Single(wood.Constructs);
            Assert.Equal(0f, _accounts.Center.Amount(ResourceType.Wood));
            // After 60 ticks every active member stands on the district's centre, including the
            // fourth member, who built nothing.
            Assert.All(_agents.ActiveAgents, agent => Assert.Equal(wood.Center, agent.CurrentPosition));
        }

        [Fact]
        public void MembersTheEclipseShocksStandStillUntilTheyAttendTheEclipseRitualAtTheFire()
        {
            // Half of the four members, that is two, are shocked for 100 ticks from round 1.
            DisasterService eclipse = Disasters("{\"disasterType\": \"Eclipse\", \"startRound\": 1, \"shockTribe\": [{\"durationInTicks\": 100, \"ratioToShock\": 0.5}]}");

            Run(10, eclipse);
            List<Agent> shocked = With(AgentCondition.InShock);
            Assert.Equal(2, shocked.Count);
            // Shocked members are knocked out where they stand at Far instead of walking.
            Assert.All(shocked, agent => Assert.Equal((BehaviourType.KnockOut, Far), (agent.CurrentBehaviourType, agent.CurrentPosition)));
            // Starting the fire's ritual lets the shocked members walk to the origin and lose the
            // condition within the next 30 ticks.
            _fire.EclipseRitual.Start();
            Run(30, eclipse);

            Assert.Empty(With(AgentCondition.InShock));
            Assert.All(shocked, agent => Assert.Equal(Position.Origin, agent.CurrentPosition));
        }

        [Fact]
        public void TheCataclysmOpensThePitBesideTheAltarDrivesMembersInsaneAndLeadsOneToBeSacrificedUntilItEnds()
        {
            IMonument monument = _monuments.Monument.Value;
            var punched = new List<Position>();
            var sacrificed = new List<Agent>();
            _tiles.OnTilesPunchedAObservable().Subscribe(punched.AddRange);
            monument.Sacrifice.OnVictimSacrificedAsObservable().Subscribe(sacrificed.Add);
            // Half of the four members, that is two, are driven insane for 60 ticks from round 1.
            DisasterService cataclysm = Disasters("{\"disasterType\": \"Cataclysm\", \"startRound\": 1, \"driveInsane\": [{\"durationInTicks\": 60, \"ratioToDriveInsane\": 0.5}]}");

            Run(1, cataclysm);
            List<Agent> insane = With(AgentCondition.Insane);
            Assert.True(monument.Altar.IsBuilt);
            // The pit opens on the first tick. The monument's (0, 2) plus the hole offset (1, -1)
            // is (1, 1), and the tile event reports that single position.
            Assert.Equal(new[] { new Position(1, 1) }, punched);
            Assert.Equal(TileHoleState.Hole, _tiles.Get(punched[0]).HoleState);
            Assert.Equal(2, insane.Count);
            Assert.All(insane, agent => Assert.Equal(BehaviourType.Panicking, agent.CurrentBehaviourType));
            // Round-trips the monument service through GameData into a new service. The new
            // service must still know which member the sacrifice is leading.
            var saved = new GameData();
            _monuments.WriteTo(saved);
            var restored = new MonumentService(Definition, _agents);
            restored.ReadFrom(saved);
            Assert.True(restored.Monument.Value.Sacrifice.IsLeading(monument.Sacrifice.Victim));
            // 60 ticks is the length of the insanity. By then the victim has been sacrificed at
            // the altar and the cataclysm is over.
            Run(60, cataclysm);

            Agent victim = Assert.Single(sacrificed);
            Assert.Contains(victim, insane);
            Assert.Equal((true, monument.Altar.Center), (victim.IsDead, victim.CurrentPosition));
            // The other insane member returns to Idle once the insanity lifts, and no member stays
            // insane.
            Assert.Equal((BehaviourType.Idle, false), (insane.Single(agent => agent != victim).CurrentBehaviourType, cataclysm.CurrentDisaster.IsPresent));
            Assert.Empty(With(AgentCondition.Insane));
        }
    }
}
