/*
 * Checks the building rules against the real core services, wired by hand on a four-tile map with
 * no running game. World builds the services in the order their constructors need one another and
 * shares one ResourceAccountService among them. It advances time by ticking the buildings and then
 * the deductions. Most tests drive placement, work or controls through World and read the
 * accounts, the emitted events and each tile's placement indicator. The tier-and-upgrade test and
 * the night-horn automation test build their own services instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Balancings.Tiers;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Models.TileDecorations;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.GrowingResources.Forest;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.UI.BuildingUpgrades;
using UniRx;
using UnityEngine;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of the buildings, the resource accounts, the upgrades and the controls.
    /// </summary>
    public class BuildingRulesTests
    {
        /// <summary>
        /// Tent costs 20 wood and the refund fraction is 0.5, so the first test's West wood goes
        /// 30, 10, 20. LumberCamp makes 5 every 2 ticks, so 8 ticks of work add 20 wood.
        /// HuntersHall makes 6 in one tick.
        /// </summary>
        private const string Definitions = @"{
            ""buildings"": [
                { ""type"": ""Tent"", ""costs"": { ""amounts"": [ { ""type"": ""Wood"", ""amount"": 20 } ] }, ""beds"": 2 },
                { ""type"": ""LumberCamp"", ""workers"": 2, ""productionTimeInTicks"": 2, ""productionOutcome"": 5, ""areaRadius"": 1 },
                { ""type"": ""HuntersHall"", ""workers"": 1, ""productionTimeInTicks"": 1, ""productionOutcome"": 6, ""areaRadius"": 1 },
                { ""type"": ""CropFarm"", ""workers"": 1, ""areaRadius"": 1 }
            ],
            ""refundFraction"": 0.5,
            ""fireLight"": { ""minRadius"": 1, ""maxRadius"": 2, ""burnIntervalInTicks"": 2, ""burningCostInWoodPerRadius"": 1 }
        }";

        /// <summary>
        /// HuntersHall stays locked until the Expansion act's start day, and the unlock test
        /// restores Time's tick to round 480 to reach it. Tent is open from Arrival on.
        /// </summary>
        private const string Acts = @"{ ""acts"": [
            { ""id"": ""Arrival"", ""unlockedBuildings"": [ ""Tent"" ] },
            { ""id"": ""Expansion"", ""startDay"": 2, ""unlockedBuildings"": [ ""HuntersHall"" ] }
        ] }";

        /// <summary>
        /// Free is the map's only forest tile, so the lumber camp's and the hunters' work happens
        /// there.
        /// </summary>
        private static readonly Position Free = new(1, 0);
        /// <summary>
        /// Hidden is the one tile World leaves unexplored, so placement on it is refused.
        /// </summary>
        private static readonly Position Hidden = new(2, 0);
        /// <summary>
        /// Outpost is the map's only West tile, so a building placed there pays from the West
        /// account.
        /// </summary>
        private static readonly Position Outpost = new(0, 1);

        private sealed class Map : IMap
        {
            public IReadOnlyList<MapTile> Tiles { get; } = new[]
            {
                Tile(Position.Origin, QuadrantId.Center), Tile(Free, QuadrantId.Center, TileType.Forest),
                Tile(Hidden, QuadrantId.Center), Tile(Outpost, QuadrantId.West)
            };

            /// <summary>
            /// Every tile is fertile and Style1, and it is a plain unless another type is given.
            /// </summary>
            private static MapTile Tile(Position position, QuadrantId quadrant, TileType type = TileType.Plain)
            {
                return new MapTile(position, type, quadrant, Biome.Fertile, TileStyle.Style1);
            }
        }

        /// <summary>
        /// The services of the buildings on a map of four tiles, a forest and plains, all explored but one, as the installer
        /// binds them.
        /// </summary>
        private sealed class World
        {
            public readonly ResourceAccountService Accounts = new();
            /// <summary>
            /// Deductions and every service below that takes Accounts share this one account
            /// service. Costs, refunds and a fire's burning all land in the balances the tests
            /// read.
            /// </summary>
            public readonly ResourceDeductionOverTimeService Deductions;
            public readonly BuildingsModifiers Modifiers = new();
            public readonly BuildingFactory Factory;
            public readonly BuildingService Buildings;
            public readonly PlaceBuildingService Placement;
            public readonly TileService Tiles;
            public readonly AnimalService Animals;
            public readonly QuadrantService Quadrants;
            /// <summary>
            /// Time feeds the ActService, so restoring its tick moves the current act and with it
            /// the set of buildings that may be placed.
            /// </summary>
            public readonly TickService Time = new();

            public World()
            {
                var map = new Map();
                var definitions = JsonUtility.FromJson<BuildingDefinitions>(Definitions);
                Deductions = new ResourceDeductionOverTimeService(Accounts);
                Buildings = new BuildingService(Accounts);
                // TileService takes the building service, so Buildings has to be built before
                // Tiles.
                Tiles = new TileService(map, new GrowingResourcesBalancing(), new PositionService(), new Given<IBuildingService>(Buildings));
                var exploration = new TileExplorationService(Tiles);
                Tiles.PlaceTiles();
                // Every tile but Hidden is marked explored, and Hidden's unexplored status is what
                // the refusal test hits.
                exploration.SetStatus(map.Tiles.Select(tile => tile.Position).Where(position => position != Hidden),
                    TileExplorationStatus.Explored);
                var quadrantsBalancing = new QuadrantsBalancing();
                // QuadrantService is given the same Accounts, and the first test reads the West
                // quadrant's wood from it through GetAccount.
                var quadrants = Quadrants = new QuadrantService(map, quadrantsBalancing, Tiles, exploration,
                    new SectorExplorationService(Tiles, exploration, new MapShapeService(map)),
                    new ResourceClusterService(Tiles, quadrantsBalancing), Accounts);
                Animals = new AnimalService(Tiles);
                Factory = new BuildingFactory(definitions, Modifiers, Accounts, Deductions, null, Tiles, null, null, Buildings, Animals);
                // Which buildings may be placed comes from an ActService over the Acts JSON and
                // Time.
                var buildingsToPlace = new BuildingToPlaceService(definitions, Modifiers, Buildings,
                    new ActService(JsonUtility.FromJson<Balancing>(Acts), Time, null), quadrants);
                Placement = new PlaceBuildingService(Buildings, buildingsToPlace, Factory, Accounts, definitions,
                    Modifiers, Tiles, new PositionService(), quadrants, new MapShapeService(map));
            }

            /// <summary>
            /// Reads only the Center account. Wood paid into West in the first test leaves this
            /// value at 0.
            /// </summary>
            public float Wood => Accounts.Center.Amount(ResourceType.Wood);

            /// <summary>
            /// Ticks of the buildings, each followed by the deductions', as the installer binds them.
            /// </summary>
            public void Tick(int ticks = 1)
            {
                for (var tick = 0; tick < ticks; tick++)
                {
                    // Each call passes a newly constructed Tick rather than Time's tick.
                    Buildings.DoTick(new Tick());
                    Deductions.DoTick(new Tick());
                }
            }

            public BuildingCanBePlacedStatus StatusOfTile(Position position)
            {
                // The cast to the concrete indicator reads its status. It throws
                // InvalidCastException if the tile holds another indicator type.
                return ((BuildingCanBePlacedIndicator)Tiles.Get(position).BuildingCanBePlaced).Status;
            }

            /// <summary>
            /// Creates and places the building directly, bypassing PlaceBuildingService, so no cost
            /// is paid and no act, exploration or occupied-tile check runs. This lets tests set up
            /// a blocking Tent or build on Hidden. The cast through object accepts any T and throws
            /// InvalidCastException when the building is not one.
            /// </summary>
            public T Place<T>(BuildingType type, Position position, QuadrantId quadrant = QuadrantId.Center)
            {
                Building building = Factory.Create(type, position, quadrant);
                Buildings.PlaceBuilding(building, false);
                return (T)(object)building;
            }
        }

        [Fact]
        public void PlacingPaysFromTheQuadrantsAccountAndFiresThePlacedEventAndRefundGivesBackTheRefundFractionAndADestroyedBuildingUncoversItsTilesDecoration()
        {
            var world = new World();
            IResourceStorage west = world.Accounts.GetAccount(QuadrantId.West);
            // West starts with 30 wood: the Tent's 20 leaves 10, and the refund of half of 20
            // brings it back to 20.
            west.Add(ResourceType.Wood, 30);
            var placed = new List<IBuilding>();
            world.Buildings.OnBuildingPlacedAsObservable().Subscribe(placed.Add);
            var decorationShown = new List<bool>();
            // Records the Outpost decoration's visibility: false when the Tent goes up, true when
            // it is destroyed.
            new Decoration(world.Tiles.Get(Outpost), DecorationType.Rock01).OnVisibilityChangedAsObservable().Subscribe(decorationShown.Add);

            world.Placement.Initiate(BuildingType.Tent);
            world.Placement.Hover(Outpost);
            Assert.True(world.Placement.CanBePlaced);
            // The hovered tile shows the highlight status, while other placeable tiles show plain
            // CanBePlaced.
            Assert.Equal(BuildingCanBePlacedStatus.CanBePlacedHighlight, world.StatusOfTile(Outpost));
            Assert.Equal(BuildingCanBePlacedStatus.CanBePlaced, world.StatusOfTile(Free));
            world.Placement.Place();

            // The cost comes out of West, the quadrant of the hovered tile, and not out of the
            // Center account.
            Assert.Equal(10, west.Amount(ResourceType.Wood));
            Assert.Equal((BuildingType.Tent, Outpost, QuadrantId.West), (placed.Single().Type, placed[0].Center, placed[0].QuadrantId));
            Assert.True(placed[0].Tags.Contains(Tag.Selected));
            Assert.False(world.Placement.PlacementOngoing);
            // Once placement ends, the tile indicators go back to None.
            Assert.Equal(BuildingCanBePlacedStatus.None, world.StatusOfTile(Outpost));

            world.Placement.Refund(placed[0]);
            Assert.Equal(20, west.Amount(ResourceType.Wood));
            // The refund goes to West as well, so Center stays at 0.
            Assert.Equal(0, world.Wood);
            placed[0].Destroy();
            Assert.Equal(new[] { false, true }, decorationShown);
        }

        [Fact]
        public void PlacingIsRefusedWithoutTheCostsOnABlockedTileAndOnAnUnexploredTileAndAbortEndsIt()
        {
            var world = new World();
            // 10 wood is below the Tent's 20, so the first Place is refused for lack of resources.
            world.Accounts.Center.Add(ResourceType.Wood, 10);
            // The Tent placed directly at Origin makes that tile occupied for the refusals below.
            world.Place<IBuilding>(BuildingType.Tent, Position.Origin);
            var placed = new List<IBuilding>();
            var ongoing = new List<bool>();
            world.Buildings.OnBuildingPlacedAsObservable().Subscribe(placed.Add);
            world.Placement.OnPlacementOngoingChangedAsObservable().Subscribe(ongoing.Add);
            world.Placement.Initiate(BuildingType.Tent);

            world.Placement.Hover(Free);
            Assert.True(world.Placement.CanBePlacedAtHoveredPosition);
            Assert.False(world.Placement.HasEnoughResourcesToPlace);
            world.Placement.Place();

            // Center now holds 40 wood, which is enough, so only the tile is left to refuse the
            // Origin and Hidden attempts.
            world.Accounts.Center.Add(ResourceType.Wood, 30);
            foreach (Position refused in new[] { Position.Origin, Hidden })
            {
                world.Placement.Hover(refused);
                Assert.False(world.Placement.CanBePlaced);
                Assert.Equal(BuildingCanBePlacedStatus.CanNotBePlacedHighlight, world.StatusOfTile(refused));
                // PlaceAndContinue is refused too, and placement stays ongoing for the next tile.
                world.Placement.PlaceAndContinue();
            }

            Assert.Empty(placed);
            // Nothing was spent across the three refused attempts.
            Assert.Equal(40, world.Wood);
            world.Placement.Abort();
            // Initiate emitted true and Abort emitted false; the refusals changed nothing in
            // between.
            Assert.Equal(new[] { true, false }, ongoing);
            Assert.Null(world.Placement.BuildingToPlace);
            Assert.Equal(BuildingCanBePlacedStatus.None, world.StatusOfTile(Free));
        }

        [Fact]
        public void WorkersProduceOnlyWhileAtWorkWhereTheAreaHoldsWhatTheyTakeAndOnlyThatCountsAsTheDaysProduction()
        {
            var world = new World();
            var camp = world.Place<ProductionBuilding>(BuildingType.LumberCamp, Position.Origin);
            var ada = new Agent(1, "Ada", AgentVariation.CreateRandom(), Position.Origin, QuadrantId.Center, VisibilityStatus.Visible);
            // Ada becomes the camp's worker, and the camp assigns her workplace.
            camp.Workers.Register(ada);
            world.Accounts.Center.Add(ResourceType.Wood, 10);
            GrowingResources<Tree> trees = world.Tiles.Get(Free).Resources.Trees;

            // The camp sends Ada to Free, the forest tile within radius 1 of its Origin tile.
            Assert.Equal(Free, camp.WorkPlaceOf(ada));
            // Ada still stands at Origin, away from her workplace, so two ticks produce nothing
            // and wood stays 10.
            Work(camp, ada, world, 2);
            Assert.Equal(10, world.Wood);
            ada.PlaceAt(Free);
            // Standing at Free, 8 ticks of work give four outputs of 5, taking wood from 10 to 30
            // and using up every tree.
            Work(camp, ada, world, 8);
            Assert.Equal((30, 0), (world.Wood, trees.Count));
            // With no trees left, Ada's workplace is no longer Free but Origin.
            Assert.Equal(Position.Origin, camp.WorkPlaceOf(ada));
            Work(camp, ada, world, 2);
            // Ada stands at Free, which is no longer her workplace, and no trees remain, so wood
            // stays 30.
            Assert.Equal(30, world.Wood);
            ((ResourceStorage)world.Accounts.Center).EndDay();
            // The day's production counts the 20 made by the camp and not the 10 added by hand.
            Assert.Equal(20, world.Accounts.Center.DailyProduction(ResourceType.Wood));

            var hall = world.Place<ProductionBuilding>(BuildingType.HuntersHall, Hidden);
            hall.Workers.Register(ada);
            // The antelope stands at Free, where Ada is. One tick of her work in the hall yields 6
            // food, depletes the animal and removes it from the animal list.
            IAnimal antelope = world.Animals.Spawn(Free);
            Work(hall, ada, world, 1);
            Assert.Equal((6, true), (world.Accounts.Center.Amount(ResourceType.Food), antelope.IsDepleted));
            Assert.Empty(world.Animals.Animals);
        }

        [Fact]
        public void ABuildingThatALaterActUnlocksCanBePlacedFromTheStartDayOfTheActOn()
        {
            var world = new World();
            world.Placement.Initiate(BuildingType.HuntersHall);
            world.Placement.Hover(Free);
            // At the start only Arrival's Tent is unlocked, so HuntersHall is refused.
            Assert.False(world.Placement.CanBePlaced);

            world.Time.Tick.Restore(JsonUtility.FromJson<Tick>("{\"round\":480,\"speedLevel\":1}"));
            // CanBePlaced is read again without a new hover, and it reflects the act that the
            // restored tick reached.
            Assert.True(world.Placement.CanBePlaced);
        }

        [Fact]
        public void ASetUpOutpostGetsItsFireAndACropFarmIsPlacedWithFieldsOnTheFreeExploredTilesOfItsArea()
        {
            var world = new World();
            world.Accounts.Center.Add(ResourceType.Influence, 10);
            IQuadrant west = world.Quadrants.GetQuadrant(QuadrantId.West);
            // Paying with the 10 influence and unlocking West sets up its outpost, which puts an
            // OutpostFire on the Outpost tile.
            west.PayCostAndPrepareToSetup();
            west.Unlock();
            world.Placement.Initiate(BuildingType.CropFarm);
            world.Placement.Hover(Position.Origin);
            world.Placement.Place();

            // The Buildings list is in placement order: the outpost fire, then the farm, then its
            // one field on Free, since Outpost already holds the fire.
            Assert.Equal(new[] { (BuildingType.OutpostFire, Outpost), (BuildingType.CropFarm, Position.Origin), (BuildingType.CropField, Free) },
                world.Buildings.Buildings.Select(building => (building.Type, building.Center)));
        }

        /// <summary>
        /// The member works where it stands for so many ticks, as the behaviour tree has it do there.
        /// </summary>
        private static void Work(ProductionBuilding building, Agent agent, World world, int ticks)
        {
            for (var tick = 0; tick < ticks; tick++)
            {
                // Work comes before each world tick, so every ticked round counts as one round of
                // work at the member's current position.
                building.Work(agent);
                world.Tick();
            }
        }

        [Fact]
        public void ABurningFireTakesItsWoodAsAFireDeductionTickByTickAndNoneOnceItIsOut()
        {
            var world = new World();
            // Two wood lasts four ticks at the 0.5 a tick this fire burns.
            world.Accounts.Center.Add(ResourceType.Wood, 2);
            var fire = world.Place<TheFire>(BuildingType.TheFire, Position.Origin);
            IList<IResourceDeductionOverTime> burning = null;
            world.Deductions.OnChangedAsObservable(QuadrantId.Center, ResourceType.Wood).Subscribe(list => burning = list);

            world.Tick();
            Assert.Equal(1.5f, world.Wood);
            IResourceDeductionOverTime deduction = Assert.Single(burning);
            // The hourly rate is the per-tick 0.5 scaled by Tick.RoundsPerHour, and the total so
            // far is one tick's 0.5.
            Assert.Equal((ResourceDeductionReason.Fire, 0.5f * Tick.RoundsPerHour, 0.5f),
                (deduction.Reason, deduction.DeductionPerHour, deduction.TotalDeduction));
            world.Tick(3);
            // After three more ticks the 2 wood is gone, yet the fire still counts as active.
            Assert.Equal((0f, 2f, true), (world.Wood, deduction.TotalDeduction, fire.Active));
            world.Tick();
            Assert.False(fire.Active);
            // The fifth tick finds no wood, so the fire goes out and its deduction leaves the
            // list.
            Assert.Empty(burning);
            world.Accounts.Center.Add(ResourceType.Wood, 1);
            world.Tick();
            // Wood added after the fire is out is not burnt.
            Assert.Equal(1, world.Wood);
        }

        [Fact]
        public void UnlockingATierAndAnUpgradePaysOnceAndIsRefusedASecondTimeOrWithoutResources()
        {
            var accounts = new ResourceAccountService();
            var modifiers = new BuildingsModifiers();
            var tiers = new TierService(new List<ITierDefinition> { JsonUtility.FromJson<GameTierBalancing>(
                @"{ ""id"": ""Tier1"", ""costsToUnlock"": { ""amounts"": [ { ""type"": ""Influence"", ""amount"": 10 } ] } }") }, accounts);
            var upgrades = new BuildingUpgradeService(new List<IBuildingUpgradeDefinition> { JsonUtility.FromJson<BuildingUpgradeDefinition>(
                @"{ ""type"": ""LumberCampOutput"", ""tier"": ""Tier1"", ""effectBuildingType"": ""LumberCamp"", ""effectCategory"": ""Production"",
                    ""effectValue"": 0.5, ""costs"": { ""amounts"": [ { ""type"": ""ResearchPoints"", ""amount"": 20 } ] } }") },
                accounts, modifiers, tiers);
            var unlockTier = new UnlockTierIntent(accounts);
            var unlockUpgrade = new UnlockBuildingUpgradeIntent(accounts);
            ITier tier = tiers.Tiers[0];
            IBuildingUpgrade upgrade = upgrades.Upgrades[0];

            // With no influence, the unlock is refused and nothing is paid.
            unlockTier.Execute(tier);
            Assert.False(tier.IsUnlocked);
            accounts.Center.Add(ResourceType.Influence, 15);
            unlockTier.Execute(tier);
            // The first call pays 10 of the 15 influence. The second is refused, leaving 5.
            unlockTier.Execute(tier);
            // No research points yet, so the upgrade stays locked.
            unlockUpgrade.Execute(upgrade);
            Assert.False(upgrade.IsUnlocked);
            accounts.Center.Add(ResourceType.ResearchPoints, 30);
            unlockUpgrade.Execute(upgrade);
            // The first call pays 20 of the 30 research points. The second finds 10, below the
            // cost, so TimesUnlocked stays 1.
            unlockUpgrade.Execute(upgrade);

            Assert.True(tier.IsUnlocked);
            Assert.Equal(1, upgrade.TimesUnlocked);
            Assert.Equal(5, accounts.Center.Amount(ResourceType.Influence));
            Assert.Equal(10, accounts.Center.Amount(ResourceType.ResearchPoints));
            // The unlocked upgrade's effect value, 0.5, is added to LumberCamp's production
            // outcome modifiers.
            Assert.Equal(0.5f, modifiers.GetTaskModifiers(BuildingType.LumberCamp).ProductionOutcomeModifications.Sum());
        }

        [Fact]
        public void TheNightHornAndTheGlobalControlsToggleAndReportTheirStatus()
        {
            var world = new World();
            world.Accounts.Center.Add(ResourceType.Wood, 1);
            var fire = world.Place<TheFire>(BuildingType.TheFire, Position.Origin);
            var hall = world.Place<HuntersHall>(BuildingType.HuntersHall, Free);
            var nightHorn = new NightHornService();
            var fireControl = new GlobalFireControlService(world.Buildings);
            var hivesControl = new GlobalShouldKillLocustHivesControlService(world.Buildings);
            var horns = new List<Tuple<NightHornStatus, NightHornMode>>();
            var fireStatuses = new List<GlobalFireControlStatus>();
            nightHorn.OnNightHornStatusChangedAsObservable().Subscribe(horns.Add);
            fireControl.OnStatusChangedAsObservable().Subscribe(fireStatuses.Add);

            nightHorn.Toggle(NightHornMode.Both);
            // Toggling with a mode reports both the new status and that mode: Both turns the horn
            // on, and Trigger turns it off.
            nightHorn.Toggle(NightHornMode.Trigger);
            // Disabling the global fire control puts the fire out, and the next toggle relights
            // it.
            fireControl.Toggle();
            Assert.False(fire.Active);
            fireControl.Toggle();
            hivesControl.Toggle();

            Assert.Equal(new[] { Tuple.Create(NightHornStatus.On, NightHornMode.Both), Tuple.Create(NightHornStatus.Off, NightHornMode.Trigger) }, horns);
            // Only two toggles come before this check, so the first Enabled is emitted when the
            // subscription is made.
            Assert.Equal(new[] { GlobalFireControlStatus.Enabled, GlobalFireControlStatus.Disabled, GlobalFireControlStatus.Enabled }, fireStatuses);
            Assert.True(fire.Active);
            Assert.Equal(GlobalShouldKillLocustHivesControlStatus.Enable, hivesControl.Status);
            // Enabling the hives control sets the hunters hall's ShouldKillLocustHives.
            Assert.True(hall.ShouldKillLocustHives);

            // Three ticks use up the single wood at the 0.5 a tick seen in the fire test.
            world.Tick(3);
            fireControl.Toggle();
            Assert.False(fireControl.CanBeToggled);
            // After that toggle CanBeToggled is false, so this toggle leaves the control Disabled
            // and the fire out.
            fireControl.Toggle();
            Assert.Equal(GlobalFireControlStatus.Disabled, fireControl.Status);
            Assert.False(fire.Active);
        }

        [Fact]
        public void TheNightHornAutomationBlowsTheHornAtItsStartAndEndHours()
        {
            var nightHorn = new NightHornService();
            // Tick is incremented before each DoTick, so the automation sees every hour of two
            // full days.
            var automation = new NightHornAutomationService(nightHorn) { Enabled = true, StartHour = 20, EndHour = 6 };
            var tick = new Tick();
            var hours = new List<(int Hour, NightHornStatus Status)>();
            nightHorn.OnNightHornStatusChangedAsObservable().Subscribe(change => hours.Add((tick.Hours, change.Item1)));

            for (int round = 0; round < 2 * Tick.RoundsPerDay; round++)
            {
                tick.Increment();
                automation.DoTick(tick);
            }

            // Day one's 6 o'clock yields no entry. Two days give On at 20, Off at 6 and On at 20.
            Assert.Equal(new[] { (20, NightHornStatus.On), (6, NightHornStatus.Off), (20, NightHornStatus.On) }, hours);
        }

        [Fact]
        public void NextAndPreviousSelectTheNeighboursInTheOrderOfPlacementAndClosingThePanelDeselects()
        {
            var world = new World();
            var panel = new UIElementService();
            var selection = new SelectedBuildingService(world.Buildings, panel);
            IBuilding first = world.Place<IBuilding>(BuildingType.Granary, Position.Origin);
            IBuilding second = world.Place<IBuilding>(BuildingType.Stockpile, Free);
            IBuilding third = world.Place<IBuilding>(BuildingType.Granary, Outpost, QuadrantId.West);
            var changes = new List<(IBuilding Previous, IBuilding Current)>();
            selection.OnBuildingSelectedAsObservable().Subscribe(changes.Add);

            // With nothing selected, SelectNext picks the first building placed.
            selection.SelectNext();
            selection.SelectNext();
            selection.SelectPrevious();
            // SelectPrevious from the first building wraps to the last one placed, third.
            selection.SelectPrevious();

            Assert.Equal(new[] { (null, first), (first, second), (second, first), (first, third) }, changes);
            Assert.Same(third, selection.SelectedBuilding.Value);
            Assert.False(first.Tags.Contains(Tag.Selected));
            Assert.True(panel.IsVisible(UIElementId.SelectedBuilding));
            // Hiding the selected-building panel clears the selection: third loses its tag and a
            // (third, null) change is emitted.
            panel.HideUiElement(UIElementId.SelectedBuilding);
            Assert.False(third.Tags.Contains(Tag.Selected));
            Assert.Equal((third, null), changes[^1]);
        }
    }
}
