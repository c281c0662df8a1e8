/*
 * Exercises the tribe's core services on small hand-built maps with no engine scene, from members'
 * spawning and death, through their behaviour tree, to the tribe-wide scales. Each test gets a new
 * instance that shares one ResourceAccountService, TribeBalancing, TribeModifiers and an
 * AgentService naming members from a three-name list. Spawn commits members at Home, and Tiles or
 * NoMap provide the terrain. Tree assembles an AgentBehaviourTree with default hive, horn and
 * stay-out services unless a test passes its own. Each test owns its Tick and advances one service
 * at a time through Run, or ticks several by hand where their order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Cohesion;
using RALVALOR.Core.Models.Death;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict;
using RALVALOR.Core.Models.InnerConflict.Definitions;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.StayOutOfWater;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Models.Tribe.Fear;
using RALVALOR.Core.Models.Tribe.Growth;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Models.Tribe.Tolerance;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Randomness.RandomNameGenerator;
using RALVALOR.Game.UI.Tribe.Stability;
using RALVALOR.Game.UI.Tribe.Tolerance;
using UniRx;
using UnityEngine;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of the tribe: its members, their needs and death, its growth, values, cohesion and inner conflicts.
    /// </summary>
    public class TribeRulesTests
    {
        /// <summary>
        /// Every map here is centred on this position. Members spawn here, and the hall, lodge and
        /// tents stand here.
        /// </summary>
        private static readonly Position Home = new(0, 0);

        /// <summary>
        /// The agent service uses this same balancing, so the intervals and thresholds the tests
        /// read from it are the ones the services apply.
        /// </summary>
        private readonly TribeBalancing _balancing = new();
        /// <summary>
        /// Growth, discontent, fear, tolerance and stability all share these modifiers, so a
        /// modification a test adds reaches all of them.
        /// </summary>
        private readonly TribeModifiers _modifiers = new();
        private readonly ResourceAccountService _accounts = new();
        private readonly AgentService _agents;

        public TribeRulesTests()
        {
            // The list has three names. The naming test expects two spawns to get different names
            // from it.
            var names = JsonUtility.FromJson<NameList>("{\"names\": [\"Aila\", \"Bram\", \"Cedda\"]}");
            _agents = new AgentService(new RandomNameGenerator(names), new BasicTraitsBalancing(), _balancing, new Modifiers());
        }

        /// <summary>
        /// Spawns count members at Home, commits them and returns every active member, not only the
        /// new ones.
        /// </summary>
        private List<Agent> Spawn(int count)
        {
            for (int i = 0; i < count; i++)
            {
                _agents.SpawnAgent(Home, QuadrantId.Center);
            }

            _agents.Commit();
            return _agents.ActiveAgents.ToList();
        }

        /// <summary>
        /// Increments the caller's tick before each DoTick, so rounds carry on across calls that
        /// use the same Tick.
        /// </summary>
        private static void Run(ITimeDependent service, int ticks, Tick tick)
        {
            for (int i = 0; i < ticks; i++)
            {
                tick.Increment();
                service.DoTick(tick);
            }
        }

        /// <summary>
        /// Passes null for the monument service's arguments and for the sunlight service's second
        /// argument. Default locust hive, night horn and stay-out services are built over the given
        /// tiles for any the caller does not pass, so a test passes its own only when it needs to
        /// control them.
        /// </summary>
        private AgentBehaviourTree Tree(BuildingService buildings, TileService tiles, LocustHiveService hives = null,
            NightHornService horn = null, StayOutOfWaterService stayOut = null)
        {
            return new AgentBehaviourTree(_agents, buildings, _accounts, tiles, new SunlightService(new TickService(), null), _balancing, new MonumentService(null, null),
                hives ?? new LocustHiveService(tiles, new DisasterDefinitions()), horn ?? new NightHornService(),
                stayOut ?? new StayOutOfWaterService(tiles, new WaterService(tiles)));
        }

        /// <summary>
        /// A hexagon of plains round Home, with the water saved on some of its tiles.
        /// </summary>
        private static TileService Tiles(BuildingService buildings, int radius, params (Position Position, WaterLevel Water)[] water)
        {
            // Row length drops by one per row away from the middle. Radius 1 gives rows PP, PPP
            // and PP, and radius 3 gives rows of 4, 5, 6, 7, 6, 5 and 4 plains.
            var rows = Enumerable.Range(-radius, 2 * radius + 1).Select(row => $"\"{new string('P', 2 * radius + 1 - Math.Abs(row))}\"");
            var tiles = new TileService(new PlaygroundMap(JsonUtility.FromJson<MapConfiguration>(
                    $"{{\"playground\": {{\"quadrants\": [{{\"quadrant\": \"Center\", \"rows\": [{string.Join(",", rows)}]}}]}}}}")),
                new GrowingResourcesBalancing(), new PositionService(), new Given<IBuildingService>(buildings));
            // The water levels go in through a save. Only the listed tiles get an entry, and
            // ReadFrom loads those entries into the tiles.
            var saved = new GameData();
            saved.map.tiles = water.Select(tile => new TileData { q = tile.Position.Q, r = tile.Position.R, water = tile.Water }).ToList();
            tiles.ReadFrom(saved);
            return tiles;
        }

        [Fact]
        public void ASpawnedMemberIsNamedFromTheNameListOnceTheSpawnsAreCommitted()
        {
            // Subscribing before spawning catches every spawn event.
            var spawned = new List<Agent>();
            _agents.OnAgentSpawnedAsObservable().Subscribe(spawned.Add);

            _agents.SpawnAgent(Home, QuadrantId.Center);
            _agents.SpawnAgent(Home, QuadrantId.Center);
            // Spawns stay pending until Commit, which names them and announces them together.
            Assert.Empty(spawned);
            _agents.Commit();

            Assert.Equal(2, spawned.Count);
            Assert.All(spawned, agent => Assert.Contains(agent.Name, new[] { "Aila", "Bram", "Cedda" }));
            Assert.NotEqual(spawned[0].Name, spawned[1].Name);
            Assert.Equal(spawned, _agents.ActiveAgents);
        }

        [Fact]
        public void SelectionGoesRoundTheLivingMembers()
        {
            List<Agent> agents = Spawn(3);
            var selection = new SelectedAgentService(_agents, new UIElementService());

            // With nothing selected, SelectPrevious picks the first member. Calling it again wraps
            // round to the last.
            selection.SelectPrevious();
            Assert.Same(agents[0], selection.SelectedAgent.Value);
            selection.SelectPrevious();
            Assert.Same(agents[2], selection.SelectedAgent.Value);

            // No tile service is needed to kill a member outright, so null is passed.
            new DeathService(_agents, null).Kill(agents[1], DeathType.Shadow);
            // From the last member, SelectNext wraps to the first and then skips the dead middle
            // member.
            selection.SelectNext();
            Assert.Same(agents[0], selection.SelectedAgent.Value);
            selection.SelectNext();
            Assert.Same(agents[2], selection.SelectedAgent.Value);
            // Moving the selection on clears the Selected tag of the member it left.
            Assert.False(agents[0].Tags.Contains(Tag.Selected));
        }

        [Fact]
        public void DeathRemovesTheMemberFromTheTribeWhereItDied()
        {
            List<Agent> agents = Spawn(2);
            // Gives the survivor an opinion of the victim, which the death must remove.
            agents[0].Opinions.ChangeOpinion(agents[1].Id, 30);
            var deaths = new List<(DeathType DeathType, Agent Agent, Position Position)>();
            var death = new DeathService(_agents, null);
            death.OnDeathAppearedAsObservable().Subscribe(deaths.Add);

            death.Kill(agents[1], DeathType.Water);

            // The death event carries its type, the member and where it died, here Home.
            Assert.Equal((DeathType.Water, agents[1], Home), deaths.Single());
            Assert.True(agents[1].IsDead);
            Assert.Equal(new[] { agents[0] }, _agents.ActiveAgents);
            // The dead member leaves both the active list and the alive list.
            Assert.Equal(new[] { agents[0] }, _agents.AliveAgents);
            Assert.Empty(agents[0].Opinions.Agents);
        }

        [Fact]
        public void MembersStandingInDeepWaterDrownAtTheChecks()
        {
            List<Agent> agents = Spawn(3);
            // A seven-tile map made of rows of 2, 3 and 2 plains.
            var tiles = new TileService(new PlaygroundMap(JsonUtility.FromJson<MapConfiguration>(
                    "{\"playground\": {\"quadrants\": [{\"quadrant\": \"Center\", \"rows\": [\"PP\", \"PPP\", \"PP\"]}]}}")),
                new GrowingResourcesBalancing(), new PositionService(), new Given<IBuildingService>(new BuildingService(_accounts)));
            tiles.PlaceTiles();
            var water = new WaterService(tiles);
            var death = new DeathService(_agents, tiles);
            var tick = new Tick();
            var deaths = new List<(DeathType DeathType, int Round)>();
            death.OnDeathAppearedAsObservable().Subscribe(appeared => deaths.Add((appeared.DeathType, tick.Round)));

            // Three raises of 1 each deepen the water on the tiles before any check runs.
            for (int level = 0; level < 3; level++)
            {
                water.RaiseWaterLevels(1f);
            }

            // Twenty check intervals give the periodic checks time to drown all three members.
            Run(death, 20 * death.WaterDeathCheckIntervalInTicks, tick);

            Assert.All(agents, agent => Assert.True(agent.IsDead));
            // Every death's round is a multiple of WaterDeathCheckIntervalInTicks, so drowning
            // happens only at the checks.
            Assert.All(deaths, appeared => Assert.Equal((DeathType.Water, 0), (appeared.DeathType, appeared.Round % death.WaterDeathCheckIntervalInTicks)));
        }

        [Fact]
        public void AMemberInTheFloodIsInTheWaterInDangerWhereItCanDrownAndToldToStayOutGetsOut()
        {
            Agent agent = Spawn(1)[0];
            var buildings = new BuildingService(_accounts);
            // Home is under medium water and (1, 0) under low water. The other five tiles of the
            // radius-1 hexagon stay dry.
            TileService tiles = Tiles(buildings, 1, (Home, WaterLevel.Medium), (new Position(1, 0), WaterLevel.Low));
            var stayOut = new StayOutOfWaterService(tiles, new WaterService(tiles));
            AgentBehaviourTree tree = Tree(buildings, tiles, stayOut: stayOut);
            var death = new DeathService(_agents, tiles);
            var stats = new AgentStatsService(_agents);
            var inWater = new List<int>();
            stats.AgentsInWaterChangedAsObservable().Subscribe(inWater.Add);
            var tick = new Tick();

            // On low water the member is in the water but not in danger. Moving it to the medium
            // water at Home adds InDanger.
            agent.PlaceAt(new Position(1, 0));
            Run(death, 1, tick);
            stats.DoTick(tick);
            Assert.Equal((true, false), (agent.HasCondition(AgentCondition.InWater), agent.HasCondition(AgentCondition.InDanger)));
            agent.PlaceAt(Home);
            Run(death, 1, tick);
            Assert.True(agent.HasCondition(AgentCondition.InDanger));
            // Without the stay-out order, 20 tree ticks leave the member standing in the water at
            // Home.
            Run(tree, 20, tick);
            Assert.Equal(Home, agent.CurrentPosition);

            // Turning the order on makes the next tick start GettingOutOfWater. Ten more ticks
            // reach a tile with no water, and the member returns to Idle.
            stayOut.Toggle();
            Run(tree, 1, tick);
            Assert.Equal(BehaviourType.GettingOutOfWater, agent.CurrentBehaviourType);
            Run(tree, 10, tick);
            Run(death, 1, tick);
            stats.DoTick(tick);
            Assert.Equal(BehaviourType.Idle, agent.CurrentBehaviourType);
            Assert.Equal(WaterLevel.None, tiles.Get(agent.CurrentPosition).TileWater.WaterLevel);
            // Three values for two stats ticks: the count starts at 0, is 1 while the member
            // stands at (1, 0), and is 0 again once it is out of the water.
            Assert.Equal(new[] { 0, 1, 0 }, inWater);
        }

        [Fact]
        public void TheNightHornCallsTheMembersToTheLightOfTheNearestBurningFireKeepingOutOfTheWaterIfTold()
        {
            Agent agent = Spawn(1)[0];
            var buildings = new BuildingService(_accounts);
            // Only Home has water, and it lies between the member at (1, 0) and the lit fire at
            // (-1, 0).
            TileService tiles = Tiles(buildings, 1, (Home, WaterLevel.Low));
            var stayOut = new StayOutOfWaterService(tiles, new WaterService(tiles));
            var horn = new NightHornService();
            AgentBehaviourTree tree = Tree(buildings, tiles, horn: horn, stayOut: stayOut);
            var fire = new OutpostFire(new Position(-1, 0), QuadrantId.Center, new TileWater(), new FireLightDefinition(), _accounts.Center, null);
            buildings.PlaceBuilding(fire, false);
            var outFire = new OutpostFire(new Position(1, 0), QuadrantId.Center, new TileWater(), new FireLightDefinition(), _accounts.Center, null);
            // The fire on the member's own tile is switched off, so the horn must lead the member
            // to the farther, lit fire.
            outFire.Activatable.SetActive(false);
            buildings.PlaceBuilding(outFire, false);
            agent.PlaceAt(new Position(1, 0));
            var positions = new List<Position>();
            agent.OnCurrentPositionChangedAsObservable().Subscribe(positions.Add);
            var tick = new Tick();
            // The stay-out order is on before the horn sounds, so the route has to go round Home.
            stayOut.Toggle();

            // Ten ticks pass before the horn. Any positions taken in them also go into the list.
            Run(tree, 10, tick);
            horn.Toggle(NightHornMode.Both);
            // After 40 ticks the member is still in RetreatToLight, inside the lit fire's
            // effective light radius. It has changed position more than twice and never stepped
            // onto Home.
            Run(tree, 40, tick);
            Assert.Equal(BehaviourType.RetreatToLight, agent.CurrentBehaviourType);
            Assert.True(agent.CurrentPosition.DistanceTo(fire.Center) <= fire.Light.EffectiveRadius);
            Assert.True(positions.Count > 2);
            Assert.DoesNotContain(Home, positions);

            // Toggling the same mode again stops the horn, and the member is Idle on the next
            // tick.
            horn.Toggle(NightHornMode.Both);
            Run(tree, 1, tick);
            Assert.Equal(BehaviourType.Idle, agent.CurrentBehaviourType);
        }

        [Fact]
        public void HuntersToldToDestroyTheLocustHivesAttackTheNearestUntilItIsDestroyed()
        {
            Agent hunter = Spawn(1)[0];
            var buildings = new BuildingService(_accounts);
            // Radius 3 gives 37 plains round Home.
            TileService tiles = Tiles(buildings, 3);
            var hives = new LocustHiveService(tiles, new DisasterDefinitions());
            AgentBehaviourTree tree = Tree(buildings, tiles, hives);
            // A hall at Home with one worker slot, which the hunter is assigned to.
            var hall = new HuntersHall(Home, QuadrantId.Center, new TileWater(), JsonUtility.FromJson<BuildingDefinition>("{\"workers\":1}"),
                new BuildingsModifiers(), null);
            buildings.PlaceBuilding(hall, false);
            hunter.AssignToBuilding(hall);
            hives.SpawnHives(1, QuadrantId.Center);
            ILocustHive hive = hives.Hives[0];
            var steps = new List<BehaviourStep>();
            hunter.OnCurrentBehaviourStepChangedAsObservable().Subscribe(steps.Add);
            var destroyed = new List<LocustHiveDestroyReason>();
            hive.OnDestroyedAsObservable().Subscribe(destruction => destroyed.Add(destruction.Reason));
            var tick = new Tick();

            // Until told otherwise, the hunter hunts animals and the hive keeps its health of 100.
            Run(tree, 100, tick);
            Assert.Equal((BehaviourType.HuntersHallHuntingAnimals, 100f), (hunter.CurrentBehaviourType, hive.Health));

            // Setting the flag switches the hunter to killing locusts on the next tick.
            hall.ShouldKillLocustHives = true;
            Run(tree, 1, tick);
            Assert.Equal(BehaviourType.HuntersHallKillingLocusts, hunter.CurrentBehaviourType);
            Run(tree, 100, tick);
            // Within 100 ticks the hive is destroyed once, by the player's action. The hunter's
            // step went from None to attacking the hive and back to None, and the hunter then
            // resumed hunting animals.
            Assert.Equal(new[] { LocustHiveDestroyReason.PlayerAction }, destroyed);
            Assert.Equal(new[] { BehaviourStep.None, BehaviourStep.OnLocustHiveAttack, BehaviourStep.None }, steps);
            Assert.Equal(BehaviourType.HuntersHallHuntingAnimals, hunter.CurrentBehaviourType);
        }

        [Fact]
        public void AMemberWhoseNeedRunsLowGoesToMeetItWhileItCan()
        {
            Agent agent = Spawn(1)[0];
            var buildings = new BuildingService(_accounts);
            // NoMap gives the tree no tiles at all.
            var tiles = new TileService(new NoMap(), new GrowingResourcesBalancing(), new PositionService(), new Given<IBuildingService>(buildings));
            AgentBehaviourTree tree = Tree(buildings, tiles);
            var tick = new Tick();
            // The food for the Eat behaviour is added to the central quadrant's account.
            IResourceStorage food = _accounts.GetAccount(QuadrantId.Center);
            var failed = new List<BehaviourType>();
            agent.OnBehaviourFailedAsObservable().Subscribe(failed.Add);

            agent.Needs.Food.Set(0);
            // One need-decrease interval after the need is emptied, food drops from 0 to -1. With
            // no food in the account, Eat fails once and the member idles.
            Run(tree, _balancing.NeedDecreaseIntervalInTicks + 1, tick);
            Assert.Equal(-1, agent.Needs.Food.Value);
            Assert.Equal(BehaviourType.Idle, agent.CurrentBehaviourType);
            Assert.Equal(new[] { BehaviourType.Eat }, failed);

            // With 10 food available, the next tick starts Eat.
            food.Add(ResourceType.Food, 10f);
            Run(tree, 1, tick);
            Assert.Equal(BehaviourType.Eat, agent.CurrentBehaviourType);
            // Four satisfaction intervals fill the need, and 10 - 6 = 4 units of food were eaten.
            Run(tree, 4 * _balancing.NeedSatisfactionIntervalInTicks + 1, tick);
            Assert.True(agent.Needs.Food.IsFullySatisfied);
            Assert.Equal(6f, food.Amount(ResourceType.Food));
            Assert.Equal(BehaviourType.Idle, agent.CurrentBehaviourType);
        }

        [Fact]
        public void ARitualMeetsTheSpiritualNeedOfItsAttendeesAndFeedsTheTreeOfItsMedicine()
        {
            List<Agent> agents = Spawn(2);
            var buildings = new BuildingService(_accounts);
            var tiles = new TileService(new NoMap(), new GrowingResourcesBalancing(), new PositionService(), new Given<IBuildingService>(buildings));
            AgentBehaviourTree tree = Tree(buildings, tiles);
            // Three upgrade trees with no other data. Only the tree matching the ritual's medicine
            // should gain points.
            var trees = JsonUtility.FromJson<SpiritualUpgrades>("{\"trees\":[{\"treeType\":\"Red\"},{\"treeType\":\"Yellow\"},{\"treeType\":\"Green\"}]}");
            var spiritual = new SpiritualUpgradesService(trees.Trees, _accounts, new BuildingsModifiers(), buildings);
            // The ritual costs 5 red medicine and grants 25 spiritual points. It spends 40 ticks
            // calling attendees and 120 ticks running, 160 in all, then 20 ticks ending, followed
            // by a 10-tick cooldown.
            var lodge = new SpiritLodge(Home, QuadrantId.Center, new TileWater(), JsonUtility.FromJson<BuildingDefinition>("{\"workers\":1}"),
                JsonUtility.FromJson<RitualDefinition>("{\"medicineCosts\":5,\"attendeesRequestDurationInTicks\":40,\"durationInTicks\":120," +
                                                       "\"endingStepDurationInTicks\":20,\"cooldownInTicks\":10,\"spiritualPoints\":25}"),
                new RitualModifiers(), _accounts.Center, null);
            buildings.PlaceBuilding(lodge, false);
            agents[0].AssignToBuilding(lodge);
            // The stock is exactly the cost, so Start empties the red medicine.
            _accounts.Center.Add(ResourceType.MedicineRed, 5f);
            lodge.Ritual.MedicineType = MedicineType.Red;
            // Puts the unassigned member's spiritual need at -1, which the ritual must fill.
            agents[1].Needs.Spiritual.Set(-1);
            var tick = new Tick();

            lodge.Ritual.Start();
            Assert.Equal(0f, _accounts.Center.Amount(ResourceType.MedicineRed));
            // Each tick, the buildings tick before the tree. The red tree stays at 0 while i < 159
            // and holds 25 from i = 159, the 160th tick, which is 40 + 120.
            for (int i = 0; i < 179; i++)
            {
                tick.Increment();
                buildings.DoTick(tick);
                tree.DoTick(tick);
                Assert.Equal(i < 159 ? 0f : 25f, spiritual.GetTree(SpiritualUpgradeTreeType.Red).SpiritualPointsCurrent);
            }

            Assert.Equal(agents, lodge.Ritual.Attendees);
            Assert.True(agents[1].Needs.Spiritual.IsFullySatisfied);
            Assert.Equal(0f, spiritual.GetTree(SpiritualUpgradeTreeType.Yellow).SpiritualPointsCurrent + spiritual.GetTree(SpiritualUpgradeTreeType.Green).SpiritualPointsCurrent);
            // The 180th tick, 160 plus the 20 ending ticks, finishes the ritual. It is then Ready
            // with the full 10-tick cooldown left.
            tick.Increment();
            buildings.DoTick(tick);
            Assert.Equal((RitualStatus.Ready, 10f), (lodge.Ritual.Status, lodge.Ritual.CooldownLeftInTicks));
        }

        [Fact]
        public void TakenMedicineHealsTheSickOrEasesTheMembersWhileItWorks()
        {
            List<Agent> members = Spawn(3);
            // All three members start sick. 2 green and 1 red medicine are stocked, and each type
            // is consumed at 1 per period, with each dose lasting 2 ticks.
            members.ForEach(member => member.SetCondition(AgentCondition.Sick, true));
            var distributions = new MedicineDistributions(JsonUtility.FromJson<MedicineEffectDefinitions>(
                "{\"effects\":[{\"type\":\"Green\",\"enabled\":true,\"consumptionPerPeriod\":1,\"consumptionLastsInTicks\":2,\"effectStrength\":2}," +
                "{\"type\":\"Red\",\"enabled\":true,\"consumptionPerPeriod\":1,\"consumptionLastsInTicks\":2,\"effectStrength\":25},{\"type\":\"Yellow\"}]}"));
            IResourceStorage account = _accounts.Center;
            account.Add(ResourceType.MedicineGreen, 2f);
            account.Add(ResourceType.MedicineRed, 1f);

            // The first distribution heals no one. The second leaves one member sick, so two are
            // cured.
            distributions.Tick(account, members);
            Assert.Equal(3, members.Count(member => member.HasCondition(AgentCondition.Sick)));
            distributions.Tick(account, members);
            Assert.Equal(1, members.Count(member => member.HasCondition(AgentCondition.Sick)));
            // While red medicine works, each member's fear gain modifications sum to -0.25, and
            // half a unit of red remains.
            Assert.All(members, member => Assert.Equal(-0.25f, member.Fear.FearGainModifications.Sum()));
            Assert.Equal(0.5f, account.Amount(ResourceType.MedicineRed));

            // Removing the last half unit of red leaves nothing to take. Two more distributions
            // let the effect lapse and empty the fear modifications.
            account.Remove(ResourceType.MedicineRed, 0.5f);
            distributions.Tick(account, members);
            distributions.Tick(account, members);
            Assert.All(members, member => Assert.Empty(member.Fear.FearGainModifications));
        }

        [Fact]
        public void AMemberThatDiesOrIsSentAwayGivesUpItsBed()
        {
            List<Agent> members = Spawn(2);
            var buildings = new BuildingService(_accounts);
            // A tent with two beds, one registered to each member.
            var tent = new BedsBuilding(BuildingType.Tent, Home, QuadrantId.Center, new TileWater(), 2);
            buildings.PlaceBuilding(tent, false);
            Tree(buildings, new TileService(new NoMap(), new GrowingResourcesBalancing(), new PositionService(), new Given<IBuildingService>(buildings)));
            members.ForEach(member => tent.Beds.Register(member));

            // Sending one member away and killing the other frees both beds.
            _agents.SendAway(members[0]);
            members[1].Die();
            Assert.Equal(2, tent.Beds.CapacityLeft);
        }

        [Fact]
        public void TheTribeGrowsWhenTheGrowthIsFullAndABedIsFree()
        {
            Spawn(1);
            var buildings = new BuildingService(_accounts);
            // Two beds for the single member, so one bed is free.
            buildings.PlaceBuilding(new BedsBuilding(BuildingType.Tent, Home, QuadrantId.Center, new TileWater(), 2), false);
            var growth = new TribeGrowthService(_agents, new TribeDiscontentService(_agents, _modifiers), buildings,
                _balancing, _modifiers);
            var tick = new Tick();

            // Full growth with a free bed adds a member and resets growth to 0.
            growth.Growth.Value.SetValueToMax(false);
            Run(growth, 1, tick);
            Assert.Equal(2, _agents.AliveAgents.Count);
            Assert.Equal(0f, growth.Growth.Value.Value);

            // Growth is full again, but both beds are taken, so no one joins and growth stays at
            // 100.
            growth.Growth.Value.SetValueToMax(false);
            Run(growth, 1, tick);
            Assert.Equal(2, _agents.AliveAgents.Count);
            Assert.Equal(100f, growth.Growth.Value.Value);

            // Unlimited capacity lets the waiting growth add a third member without a free bed.
            _modifiers.UnlimitedCapacityModifications.Add(new Modification("test", null, 1f));
            Run(growth, 1, tick);
            Assert.Equal(3, _agents.AliveAgents.Count);
        }

        [Fact]
        public void ToleranceAndStabilityStepsArePaidAndStayWithinTheScale()
        {
            Spawn(3);
            var tolerance = new ToleranceService(_agents, _accounts, _balancing, _modifiers);
            var stability = new StabilityService(_agents, _accounts, _balancing, _modifiers);
            // 45 influence pays for the steps below: the four tolerance increments leave 15, and
            // the two stability decrements leave 5.
            _accounts.Center.Add(ResourceType.Influence, 45f);

            for (int i = 0; i < 4; i++)
            {
                // Four increments bring tolerance to the scale's maximum and cost 30 influence in
                // all.
                new ToleranceIncrementIntent(tolerance, _accounts, _agents).Execute();
            }

            Assert.Equal(TribeScaleValue.MaxValue, tolerance.Tolerance.Value);
            Assert.Equal(15f, _accounts.Center.Amount(ResourceType.Influence));

            new StabilityDecrementIntent(stability, _accounts, _agents).Execute();
            new StabilityDecrementIntent(stability, _accounts, _agents).Execute();
            Assert.Equal(-1, stability.Stability.Value);
            Assert.Equal(5f, _accounts.Center.Amount(ResourceType.Influence));

            // With this flag set, a decrement also costs a member: stability goes to -2 and three
            // members become two.
            stability.Stability.ChangeCostsAgentLoss = true;
            new StabilityDecrementIntent(stability, _accounts, _agents).Execute();
            Assert.Equal(-2, stability.Stability.Value);
            Assert.Equal(2, _agents.AliveAgents.Count);

            // The modification at once lifts the shown stability to 0 and forbids further
            // decrements.
            _modifiers.StabilityCannotBecomeNegativeModifications.Add(new Modification("test", null, 1f));
            Assert.Equal(0, stability.Stability.Value);
            Assert.False(stability.Stability.CanBeDecremented);
        }

        [Fact]
        public void CohesionFallsBelowZeroWhenTheMembersOutnumberTheThreshold()
        {
            Spawn(3);
            var fear = new TribeFearService(_agents, _modifiers);
            var cohesion = new CohesionService(_agents, fear, _balancing, new CohesionModifiers());
            // Cohesion is the threshold minus 3 with three members.
            Assert.Equal(_balancing.CohesionThreshold - 3, cohesion.Cohesion);

            // Adding four times the starting count of members pushes cohesion below zero once it
            // is ticked.
            Spawn(_balancing.StartingAgentCount * 4);
            cohesion.DoTick(new Tick());
            Assert.True(cohesion.Cohesion < 0f);

            // A member in the North quadrant raises the threshold by one outpost's amount.
            _agents.ActiveAgents[0].QuadrantId = QuadrantId.North;
            cohesion.DoTick(new Tick());
            Assert.Equal(_balancing.CohesionThreshold + _balancing.CohesionThresholdPerOutpost, cohesion.Threshold);
        }

        [Fact]
        public void AnInnerConflictProgressesWhileCohesionFailsThenIsFoughtOut()
        {
            // One conflict of type 0 that takes 3 ticks to progress and then stays active for 2
            // ticks.
            var definitions = JsonUtility.FromJson<ConflictDefinitions>(
                "{\"definitions\": [{\"type\": 0, \"first\": 2, \"second\": 5, \"progressDurationInTicks\": 3, \"activeDurationInTicks\": 2}]}");
            var factions = new FactionService(_agents);
            var cohesionModifiers = new CohesionModifiers();
            var cohesion = new CohesionService(_agents, new TribeFearService(_agents, _modifiers), _balancing, cohesionModifiers);
            var conflicts = new InnerConflictService(definitions, factions, cohesion);
            var active = new List<bool>();
            conflicts.OnAnyInnerConflictStatusHasStatusAsObservable(InnerConflictStatus.Active).Subscribe(active.Add);
            IInnerConflict conflict = conflicts.InnerConflicts.Single();
            var tick = new Tick();

            // While the two factions are hidden, the conflict stays Locked. Once both are visible
            // it moves to Progressing, with no progress while cohesion holds.
            Run(conflicts, 2, tick);
            Assert.Equal(InnerConflictStatus.Locked, conflict.Status);
            factions.GetFaction(FactionType.GreenFaith).Status = FactionStatus.Visible;
            factions.GetFaction(FactionType.YellowFaith).Status = FactionStatus.Visible;
            Run(conflicts, 5, tick);
            Assert.Equal(InnerConflictStatus.Progressing, conflict.Status);
            Assert.Equal(0f, conflict.Progress);

            // An offset of -100 makes cohesion fail. cohesion.DoTick must run to apply it before
            // the conflict ticks.
            cohesionModifiers.CohesionOffsetModifications.Add(new Modification("test", null, -100f));
            cohesion.DoTick(tick);
            // Three ticks of failing cohesion fill the progress, and the conflict turns Active
            // with 2 ticks left. Two more ticks finish it.
            Run(conflicts, 3, tick);
            Assert.Equal(InnerConflictStatus.Active, conflict.Status);
            Assert.Equal(2f, conflict.TicksLeft);
            Run(conflicts, 2, tick);
            Assert.Equal(InnerConflictStatus.Finished, conflict.Status);
            // The Active observable reports false first, true on activation and false when the
            // conflict finishes.
            Assert.Equal(new[] { false, true, false }, active);
        }

        /// <summary>
        /// A map with no tiles, for tests whose members need no terrain.
        /// </summary>
        private class NoMap : IMap
        {
            public IReadOnlyList<MapTile> Tiles { get; } = new List<MapTile>();
        }
    }
}
