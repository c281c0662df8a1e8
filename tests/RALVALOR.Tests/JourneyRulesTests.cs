/*
 * Builds core services of a run by hand, without the game process, and checks their rules through
 * direct calls, their state and their observables. World wires a three-quadrant playground map
 * into the agent, tile, sector, quadrant, caravan, trade route, perk and philosophy services.
 * Every test that needs these services builds its own World, and only Items is shared. Definitions
 * are written as JSON with single quotes, which Data swaps for double quotes before parsing. Time
 * moves only through DoTick on the journey or caravan service, or through ForceNextStep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Journeys.Events.Categories;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Inventory;
using RALVALOR.Core.Models.Journeys.Perks;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Philosophies;
using RALVALOR.Core.Models.Philosophies.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.StartingChoices;
using RALVALOR.Core.Models.StartingChoices.Options;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness.RandomNameGenerator;
using UniRx;
using UnityEngine;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of journeys, caravans, trade routes, perks, spiritual upgrades, starting choices and philosophies.
    /// </summary>
    public class JourneyRulesTests
    {
        /// <summary>
        /// One item definition of type Locus, shared by every World's perk service and every
        /// journey service. The first journey test expects bringing it home to make the Locus perk
        /// active.
        /// </summary>
        private static readonly IList<IJourneyItemPerkDefinition> Items =
            Data<JourneyItemDefinitions>("{'definitions':[{'type':'Locus','item':'Locus'}]}").Definitions;

        /// <summary>
        /// Every single quote becomes a double quote before JsonUtility reads the text, so test
        /// data can sit in C# strings without escapes but cannot contain an apostrophe.
        /// </summary>
        private static T Data<T>(string json)
        {
            return JsonUtility.FromJson<T>(json.Replace('\'', '"'));
        }

        /// <summary>
        /// The services of a run on a map of three quadrants whose centres lie four tiles apart, as the installer binds them.
        /// </summary>
        private sealed class World
        {
            /// <summary>
            /// Names for every spawned agent come from a list of two, Ada and Bo.
            /// </summary>
            public readonly AgentService Agents = new(new RandomNameGenerator(Data<NameList>("{'names':['Ada','Bo']}")),
                new BasicTraitsBalancing(), new TribeBalancing(), new Modifiers());
            public readonly ResourceAccountService Accounts = new();
            public readonly BuildingService Buildings;
            public readonly PerkService Perks;
            public readonly QuadrantService Quadrants;
            public readonly SectorExplorationService Sectors;
            public readonly CaravanService Caravans;
            public readonly TradeRouteService TradeRoutes;
            public readonly PhilosophyService Philosophies;

            public World()
            {
                // Builds one JSON object per quadrant: Center at r 0, North at r 4 and South at r
                // -4, all at q 0, each with rows of 2, 3 and 2 characters. North's r of 4 is where
                // the outpost test expects its members at (0, 4).
                string quadrants = string.Join(",", new[] { ("Center", 0), ("North", 4), ("South", -4) }
                    .Select(quadrant => $"{{'quadrant':'{quadrant.Item1}','q':0,'r':{quadrant.Item2},'rows':['PP','PPP','PP']}}"));
                // The doubled braces in the interpolated string give single literal braces, which
                // puts the quadrant list inside playground.
                IMap map = new PlaygroundMap(Data<MapConfiguration>($"{{'playground':{{'quadrants':[{quadrants}]}}}}"));
                Buildings = new BuildingService(Accounts);
                // The tile service gets the building service through Given, an ILazyInject whose
                // value is set at construction, so Buildings has to exist first.
                var tileService = new TileService(map, new GrowingResourcesBalancing(), new PositionService(),
                    new Given<IBuildingService>(Buildings));
                var tileExploration = new TileExplorationService(tileService);
                var mapShape = new MapShapeService(map);
                var quadrantsBalancing = new QuadrantsBalancing();
                Sectors = new SectorExplorationService(tileService, tileExploration, mapShape);
                Quadrants = new QuadrantService(map, quadrantsBalancing, tileService, tileExploration, Sectors,
                    new ResourceClusterService(tileService, quadrantsBalancing), Accounts);
                tileService.PlaceTiles();
                var balancing = Data<Balancing>("{'caravans':{'ticksPerTile':1}}");
                // Bookworm has no building types and Brawling lists HuntersHall. The perk test
                // finds Brawling for that building and nothing for LumberCamp.
                Perks = new PerkService(Data<PerkDefinitions>("{'perks':[{'type':'Bookworm'},{'type':'Brawling','buildingTypes':['HuntersHall']}]}"), Items);
                Caravans = new CaravanService(balancing, mapShape, Accounts, Agents, Quadrants);
                TradeRoutes = new TradeRouteService(balancing, Caravans, Quadrants, Accounts, Agents, Buildings);
                Philosophies = new PhilosophyService(Data<Philosophies>(
                        "{'definitions':[{'type':'ImprovementBias'},{'type':'ProtectionBias'},{'type':'FreedomBias'},{'type':'ControlBias'}]}").Definitions,
                    Quadrants, new FactionService(Agents), Agents);
            }

            /// <summary>
            /// Spawns count agents at the origin of Center, commits them, and only then returns the
            /// last count entries of ActiveAgents as the new agents.
            /// </summary>
            public List<Agent> Spawn(int count)
            {
                for (int i = 0; i < count; i++)
                {
                    Agents.SpawnAgent(Position.Origin, QuadrantId.Center);
                }

                Agents.Commit();
                return Agents.ActiveAgents.TakeLast(count).ToList();
            }

            /// <summary>
            /// Checks the condition before each tick and stops when it holds, so an already true
            /// condition means no tick at all. Reaching the limit is not an error and callers
            /// assert the outcome themselves. A condition that is always false runs the full count,
            /// as the stopped route test does with 100.
            /// </summary>
            public void TickCaravansUntil(Func<bool> condition, int ticks = 200)
            {
                for (int tick = 0; tick < ticks && !condition(); tick++)
                {
                    Caravans.DoTick(new Tick());
                }
            }
        }

        /// <summary>
        /// Uses two ticks per step, an inventory capacity of 4, two explorer slots and a single
        /// category bound to North whose events come from the argument. With two ticks per step,
        /// the first test sees Started after one DoTick and StartedWaitingForDecision after the
        /// second.
        /// </summary>
        private static JourneyService Journeys(World world, string events)
        {
            return new JourneyService(
                Data<JourneyEventCategories>($"{{'ticksPerStep':2,'inventoryCapacity':4,'explorerSlots':2,'categories':[{{'destinations':['North'],'events':[{events}]}}]}}"),
                new JourneyEventOptionConditions(), world.Accounts, world.Perks, Items, world.Agents, world.Sectors);
        }

        [Fact]
        public void AJourneyStartsOnlyWithExplorersAndGoesThroughItsStatusesToItsConclusionExploringTheSectorsItReached()
        {
            var world = new World();
            var service = Journeys(world, "{'id':'camp','options':[{'id':'search','outcomes':[{'id':'amulet','effects':[{'type':'GetJourneyItem','journeyItem':'Locus'}]}]}]}");
            // The platform is never placed, and GetJourney still gives it a journey.
            var platform = new OtherBuilding(BuildingType.ExplorerPlatform, Position.Origin, QuadrantId.Center, null);
            var journey = service.GetJourney(platform);
            var statuses = new List<JourneyStatus>();
            // Records every status change in order, and the whole sequence is compared at the end.
            service.OnJourneyStatusChangedAsObservable().Subscribe(changed => statuses.Add(changed.Status));
            world.Accounts.Center.Add(ResourceType.Food, 15);
            journey.Destination = JourneyDestination.North;

            // Without explorers Start only moves the journey to Loadout. The second Start, after
            // an explorer is added, sends it out.
            journey.Start();
            Assert.Equal(JourneyStatus.Loadout, journey.Status);

            var explorer = world.Spawn(1)[0];
            journey.AddExplorer(explorer, null);
            // Moving the center account inventory takes the 15 food from Center into the journey
            // and leaves Center at 0. Conclude later returns the 15 that are still in the
            // inventory.
            journey.CenterAccountInventory.TransferAllToOtherInventory(journey.Inventory);
            Assert.True(explorer.IsAssignedTo(platform));
            Assert.Equal(15, journey.Inventory.Amount(new JourneyResourceInventorySlotIdentifier(ResourceType.Food)));
            Assert.Equal(0f, world.Accounts.Center.Amount(ResourceType.Food));

            journey.Start();
            Assert.True(explorer.IsOnJourney);
            service.DoTick(new Tick());
            Assert.Equal(JourneyStatus.Started, journey.Status);
            service.DoTick(new Tick());
            Assert.Equal(JourneyStatus.StartedWaitingForDecision, journey.Status);

            // The only option's GetJourneyItem effect puts Locus into the rewards inventory, which
            // is moved into the main inventory before Return. ForceNextStep then brings the
            // journey home without further ticks.
            journey.ChooseEventOption(journey.Events[0].Options[0]);
            journey.RewardsInventory.TransferAllToOtherInventory(journey.Inventory);
            journey.Return();
            service.ForceNextStep();
            Assert.Equal(JourneyStatus.FinishedReachedHome, journey.Status);
            Assert.False(explorer.IsOnJourney);

            SectorExplorationResult explored = null;
            world.Sectors.OnSectorExploredAsObservable().Subscribe(result => explored = result);
            // Concluding explores the sector centred at (0, 3) in North, which gives North an
            // exploration rate of 1/7. It also returns the food to Center, makes the Locus perk
            // active and frees the explorer from the platform.
            journey.Conclude();
            Assert.True(journey.IsConcluded);
            Assert.Equal(new[] { new Position(0, 3) }, explored.SectorCenters);
            Assert.Equal(1f / 7, world.Sectors.GetExplorationRate(QuadrantId.North));
            Assert.Equal(15f, world.Accounts.Center.Amount(ResourceType.Food));
            Assert.True(world.Perks.IsActive(PerkType.Locus));
            Assert.False(explorer.IsAssignedTo(platform));
            Assert.Equal(new[] { JourneyStatus.Started, JourneyStatus.StartedWaitingForDecision, JourneyStatus.Started,
                JourneyStatus.FinishedReachedHome, JourneyStatus.FinishedReachedHome }, statuses);
            // The platform's next journey is number 2 and starts again in Loadout.
            var next = service.GetJourney(platform);
            Assert.Equal((2, JourneyStatus.Loadout), (next.JourneyNumber, next.Status));
        }

        [Fact]
        public void AnEventOptionIsOfferedByItsConditionAndCostAndComesToItsOutcome()
        {
            var world = new World();
            // Three options: tame needs the Thuk item, which this journey never holds, flee needs
            // high fear, and feed costs 5 food.
            var service = Journeys(world, "{'id':'wolves','options':[" +
                                          "{'id':'tame','condition':'JourneyItem','conditionJourneyItem':'Thuk','outcomes':[{'id':'tamed'}]}," +
                                          "{'id':'flee','condition':'HighFear','outcomes':[{'id':'fled'}]}," +
                                          "{'id':'feed','costs':[{'type':'Resource','resourceType':'Food','amount':5}],'outcomes':[{'id':'gone','effects':[" +
                                          "{'type':'Fear','amount':10},{'type':'Resource','resourceType':'Wood','amount':3}]}]}]}");
            var journey = service.GetJourney(new OtherBuilding(BuildingType.ExplorerPlatform, Position.Origin, QuadrantId.Center, null));
            journey.Destination = JourneyDestination.North;
            journey.AddExplorer(world.Spawn(1)[0], null);
            var food = new JourneyResourceInventorySlotIdentifier(ResourceType.Food);
            // Four food is less than the cost of 5, so every option starts unavailable, and
            // choosing feed leaves the event unchosen.
            journey.Inventory.AddUntilSlotIsFull(food, 4);
            journey.Start();
            service.ForceNextStep();
            var options = journey.Events[0].Options;

            Assert.Equal(new[] { false, false, false }, options.Select(option => option.IsAvailable));
            Assert.True(options[0].IsBlue);
            journey.ChooseEventOption(options[2]);
            Assert.False(journey.Events[0].WasChosen);

            // A second fill brings the food to 8. Paying 5 leaves the 3 asserted below, the 3 wood
            // go to the rewards inventory, and the stats record +10 fear, -5 food and +3 wood.
            journey.Inventory.AddUntilSlotIsFull(food, 4);
            Assert.True(options[2].IsAvailable);
            float? fearBefore = journey.Explorers.Fear;
            journey.ChooseEventOption(options[2]);

            Assert.Equal(3, journey.Inventory.Amount(food));
            Assert.Equal(3, journey.RewardsInventory.Amount(new JourneyResourceInventorySlotIdentifier(ResourceType.Wood)));
            Assert.Equal(fearBefore + 10f, journey.Explorers.Fear);
            var changes = journey.Events[0].StatsChanges;
            Assert.Equal((10f, -5, 3), (changes.FearChange, changes.FoodChange, changes.WoodChange));
        }

        [Fact]
        public void AnOutpostCaravanTakesItsMembersAndResourcesAndDeliversThemToTheNewOutpost()
        {
            var world = new World();
            var members = world.Spawn(2);
            world.Accounts.Center.Add(ResourceType.Food, 30);
            int gone = 0;
            members.ForEach(member => member.OnDisappearedAsObservable().Subscribe(_ => gone++));

            // Creating the caravan takes 20 of Center's 30 food, leaving 10. Both members leave
            // the active agents but stay alive, and each fires its disappeared event once.
            var caravan = world.Caravans.CreateOutpostCaravan(QuadrantId.Center, QuadrantId.North, members, new Resources().With(ResourceType.Food, 20));
            Assert.Equal(10f, world.Accounts.Center.Amount(ResourceType.Food));
            Assert.Equal(20f, caravan.ResourceStorage.Amount(ResourceType.Food));
            Assert.Empty(world.Agents.ActiveAgents);
            Assert.Equal(2, gone);
            Assert.Equal(2, world.Agents.AliveAgents.Count);

            // On arrival North is unlocked, receives the 20 food and gets the members back as
            // active agents at (0, 4), the position given for North in World.
            world.TickCaravansUntil(() => caravan.Status == CaravanStatus.Arrived);
            Assert.Equal(QuadrantStatus.Unlocked, world.Quadrants.GetQuadrant(QuadrantId.North).Status);
            Assert.Equal(20f, world.Accounts.GetAccount(QuadrantId.North).Amount(ResourceType.Food));
            Assert.Equal(members, world.Agents.ActiveAgents);
            Assert.All(members, member => Assert.Equal((QuadrantId.North, new Position(0, 4)), (member.QuadrantId, member.CurrentPosition)));
        }

        [Fact]
        public void ATradeRouteMovesItsAmountsEachTripUntilItIsStopped()
        {
            var world = new World();
            world.Quadrants.GetQuadrant(QuadrantId.North).Unlock();
            var home = world.Accounts.Center;
            var north = world.Accounts.GetAccount(QuadrantId.North);
            home.Add(ResourceType.Wood, 100);
            north.Add(ResourceType.Stone, 100);
            // The route belongs to a trade post that is never placed. Its next trade already
            // points at North, the only other quadrant unlocked here.
            var route = new TradePost(new Position(1, 0), QuadrantId.Center, null, world.TradeRoutes).TradeRoute;
            int trips = 0;
            world.Caravans.OnCaravanCreatedAsObservable().Subscribe(_ => trips++);
            Assert.Equal(QuadrantId.North, route.NextTrade.Destination);

            route.NextTrade.OutboundResources.Add(ResourceType.Wood, 10);
            route.NextTrade.InboundResources.Add(ResourceType.Stone, 5);
            // Starting takes the 10 outbound wood from Center at once, before any tick.
            route.StartRoute();
            Assert.Equal(90f, home.Amount(ResourceType.Wood));
            // Each trip creates one caravan. By the time the second trip starts, the first has
            // delivered 10 wood to North and brought 5 of its stone home.
            world.TickCaravansUntil(() => trips == 2);
            Assert.Equal(2, trips);
            Assert.Equal((10f, 95f, 5f), (north.Amount(ResourceType.Wood), north.Amount(ResourceType.Stone), home.Amount(ResourceType.Stone)));

            // After StopRoute, 100 ticks create no third caravan, but the second trip still ends.
            // Its 10 wood, taken when it left, reach North and 5 more stone come home, giving
            // Center 80 wood and 10 stone and North 20 wood and 90 stone.
            route.StopRoute();
            world.TickCaravansUntil(() => false, 100);
            Assert.Equal(2, trips);
            Assert.Equal((80f, 10f), (home.Amount(ResourceType.Wood), home.Amount(ResourceType.Stone)));
            Assert.Equal((20f, 90f), (north.Amount(ResourceType.Wood), north.Amount(ResourceType.Stone)));
        }

        [Fact]
        public void OnlyAPlacedTradePostsRouteIsSavedAndItRunsOnWithItsCargoInTheContinuedRun()
        {
            var world = new World();
            world.Quadrants.GetQuadrant(QuadrantId.North).Unlock();
            world.Accounts.Center.Add(ResourceType.Wood, 100);
            // This post is never placed, and only the placed post below is expected to have its
            // route saved.
            _ = new TradePost(new Position(1, 0), QuadrantId.Center, null, world.TradeRoutes);
            var post = new TradePost(new Position(1, 0), QuadrantId.Center, null, world.TradeRoutes);
            world.Buildings.PlaceBuilding(post, false);
            post.TradeRoute.NextTrade.OutboundResources.Add(ResourceType.Wood, 40);
            post.TradeRoute.StartRoute();
            // The 40 wood left Center when the route started, and the continued world has to carry
            // them on from the save.
            var saved = new GameData();
            world.TradeRoutes.WriteTo(saved);

            var continued = new World();
            continued.Quadrants.GetQuadrant(QuadrantId.North).Unlock();
            // The continued world reads the save before placing a new post at the same position.
            // It never adds wood to its own Center, so the 40 wood that reach North can only come
            // from the saved cargo.
            continued.TradeRoutes.ReadFrom(saved);
            continued.Buildings.PlaceBuilding(new TradePost(new Position(1, 0), QuadrantId.Center, null, continued.TradeRoutes), false);
            continued.TickCaravansUntil(() => continued.Accounts.GetAccount(QuadrantId.North).Amount(ResourceType.Wood) > 0);

            Assert.Single(saved.journeys.tradeRoutes);
            var route = Assert.Single(continued.TradeRoutes.TradeRoutes);
            Assert.Equal((1, TradeRouteStatus.Started), (route.Id, route.Status));
            Assert.Equal(40f, continued.Accounts.GetAccount(QuadrantId.North).Amount(ResourceType.Wood));
        }

        [Fact]
        public void PerksAreFoundForTheirMemberAndForTheBuildingsTheyChange()
        {
            var perks = new World().Perks;
            // Bookworm is tied to agent 7. Brawling has no agent and is found through the
            // HuntersHall building type in its definition.
            perks.Add(PerkType.Bookworm, 7);
            perks.Add(PerkType.Brawling);

            Assert.Equal(new[] { PerkType.Bookworm }, perks.FindAllByAgentId(7).Select(perk => perk.Definition.Type));
            Assert.Equal(new[] { PerkType.Brawling }, perks.FindAllForBuilding(BuildingType.HuntersHall).Select(perk => perk.Definition.Type));
            Assert.Empty(perks.FindAllForBuilding(BuildingType.LumberCamp));
        }

        [Fact]
        public void ASpiritualTreeOffersItsChoiceWhenItsProgressFillsAndUnlocksTheChosenUpgrade()
        {
            var accounts = new ResourceAccountService();
            // The tree has one step with a goal of 50 points, then a final upgrade that needs 100
            // points and one relic. The effects give CropFarm 0.25 production for AshBlessing and
            // make rituals use all medicines for FireSpirit.
            var tree = Data<SpiritualUpgradesTree>("{'treeType':'Red','steps':[{'firstOption':'EmberBlessing','secondOption':'AshBlessing'," +
                                                   "'spiritualPointsGoal':50}],'finalOption':'FireSpirit','finalSpiritualPointsGoal':100,'finalRelicsGoal':1," +
                                                   "'effects':[{'upgrade':'AshBlessing','buildingType':'CropFarm','category':'Production','value':0.25}," +
                                                   "{'upgrade':'FireSpirit','ritualsUseAllMedicines':true}]}");
            var modifiers = new BuildingsModifiers();
            var service = new SpiritualUpgradesService(new Dictionary<SpiritualUpgradeTreeType, SpiritualUpgradesTree> { { tree.TreeType, tree } },
                accounts, modifiers, new BuildingService(accounts));
            var red = service.GetTree(SpiritualUpgradeTreeType.Plague);
            int offers = 0;
            red.OnChooseNextUpgradeAsObservable().Subscribe(_ => offers++);

            service.IncrementProgress(SpiritualUpgradeTreeType.Good, 30);
            red.ChooseNextUpgrade();
            Assert.Equal(0, offers);
            service.IncrementProgress(SpiritualUpgradeTreeType.Red, 20);
            red.ChooseNextUpgrade();
            Assert.Equal(1, offers);

            // Choosing the second option unlocks AshBlessing, resets the points to 0, makes the
            // final upgrade next and adds its 0.25 to CropFarm's production modifications.
            red.SecondOptionChosen();
            Assert.True(red.IsUnlocked(SpiritualUpgradeType.AshBlessing));
            Assert.Equal((0f, true), (red.SpiritualPointsCurrent, red.NextUpgradeIsFinal));
            Assert.Equal(0.25f, modifiers.GetTaskModifiers(BuildingType.CropFarm).ProductionOutcomeModifications.Sum());

            // The 100 points alone do not allow the final upgrade. Only once a relic is in Center
            // does FinalChosen unlock FireSpirit, after which the tree reports
            // NextUpgradeIsComingSoon.
            service.IncrementProgress(SpiritualUpgradeTreeType.Red, 100);
            Assert.False(red.NextUpgradeCanBeUnlocked);
            accounts.Center.Add(ResourceType.Relic, 1);
            red.FinalChosen();
            Assert.True(red.IsUnlocked(SpiritualUpgradeType.FireSpirit));
            Assert.True(red.NextUpgradeIsComingSoon);
            Assert.True(modifiers.SpiritLodge.Ritual.UseAllMedicines);
        }

        [Fact]
        public void AStartingOptionsEffectsAreAppliedOnceAfterItIsChosen()
        {
            var world = new World();
            // Two options: hunters gives the Brawling perk and 50 food, builders gives 50 wood.
            var service = new StartingChoiceService(Data<StartingChoiceOptionDefinitions>(
                "{'definitions':[{'optionId':'hunters','effects':[{'type':'Perk','perkType':'Brawling'},{'type':'Resource','resourceType':'Food','amount':50}]}," +
                "{'optionId':'builders','effects':[{'type':'Resource','resourceType':'Wood','amount':50}]}]}"), world.Perks, world.Accounts);
            Assert.True(service.ShouldShow);

            // Show returns an awaitable that stays incomplete until an option is selected.
            // ApplyDelayedEffects does nothing before that, and calling it twice after the
            // selection still gives 50 food and a single Brawling perk.
            var shown = service.Show();
            service.ApplyDelayedEffects();
            Assert.False(shown.GetAwaiter().IsCompleted);
            service.SelectOption("hunters");
            service.ApplyDelayedEffects();
            service.ApplyDelayedEffects();

            Assert.True(shown.GetAwaiter().IsCompleted);
            Assert.False(service.ShouldShow);
            Assert.Equal((50f, 0f), (world.Accounts.Center.Amount(ResourceType.Food), world.Accounts.Center.Amount(ResourceType.Wood)));
            Assert.Single(world.Perks.FindAllByType(PerkType.Brawling));
        }

        [Fact]
        public void ThePhilosophiesShowOneUnlockedQuadrantAfterTheOtherInBothDirections()
        {
            var world = new World();
            var service = world.Philosophies;
            int quadrants = 0;
            // The observable reports the number of unlocked quadrants, which reaches 3 once South
            // and North join Center.
            service.OnNumberOfQuadrantsChangedAsObservable().Subscribe(count => quadrants = count);
            world.Quadrants.GetQuadrant(QuadrantId.South).Unlock();
            world.Quadrants.GetQuadrant(QuadrantId.North).Unlock();
            Assert.Equal(3, quadrants);

            var visited = new List<QuadrantId>();
            // Starting from Center, three steps forward pass South and North and come back to
            // Center, and one step back returns to North.
            for (int step = 0; step < 3; step++)
            {
                service.SelectNextQuadrant();
                visited.Add(service.SelectedQuadrant);
            }

            service.SelectPreviousQuadrant();
            visited.Add(service.SelectedQuadrant);

            Assert.Equal(new[] { QuadrantId.South, QuadrantId.North, QuadrantId.Center, QuadrantId.North }, visited);
            Assert.Equal(QuadrantId.North, service.FreedomControlAxis.Lower.QuadrantId);
        }
    }
}
