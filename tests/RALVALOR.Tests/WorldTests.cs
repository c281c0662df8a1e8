/*
 * Runs the built game as a separate process, feeds it save files and lists of key, mouse and frame
 * commands, and asserts on the text it prints for each frame. The printed output is split into
 * screens at "-- frame " and into lines of the form "  kind: ...", which the helpers here pull
 * apart. A run starts either as a new game or as a continue from a save built in place as a JSON
 * string. RunUntil stops on a predicate over everything printed so far, and Run plays the whole
 * command list.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static RALVALOR.Tests.Play;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The jobs of the Main scene's world, run from the game's start and read from the world the screen shows: its
    /// tiles, members, animals, buildings, caravans, hives, weather, water, light, fog and effects, pointed at and
    /// clicked with the mouse.
    /// </summary>
    public class WorldTests
    {
        /// <summary>
        /// Lazy builds the cheats-enabled assets folder once, on first use, and every test that
        /// needs it shares that folder.
        /// </summary>
        private static readonly Lazy<string> CheatsEnabled = new(() => GameProcess.AssetsWithSettings(("cheatsEnabled", "true")));

        /// <summary>
        /// A run continued from a save game of the given game data.
        /// </summary>
        private static GameProcess Saved(string gameData, string assets = null)
        {
            // The braces turn the comma-joined fields into one JSON object. For example,
            // "\"tick\":{\"round\":100}" becomes {"tick":{"round":100}}.
            return WithSave(new GameProcess(assetsFolder: assets), $"{{{gameData}}}");
        }

        /// <summary>
        /// The saved tiles of the home quadrant, explored.
        /// </summary>
        private static string Home => "\"map\":{\"tiles\":[" + string.Join(",", Enumerable.Range(-3, 7)
            .SelectMany(q => Enumerable.Range(-3, 7).Where(r => Math.Abs(q + r) <= 3).Select(r => $"{{\"q\":{q},\"r\":{r},\"exploration\":2}}"))) + "]}";

        /// <summary>
        /// The world's lines of a kind on each screen, in order.
        /// </summary>
        private static string[] Lines(string output, string kind) =>
            Regex.Matches(output, $@"\n  {kind}: (.*)").Select(match => match.Groups[1].Value).ToArray();

        /// <summary>
        /// Reads the tree count after "ForestTile": "5 ForestTile 40 Tree" gives 40. Distinct keeps
        /// each count where it first appears. A ForestTile line without that pattern makes
        /// int.Parse throw.
        /// </summary>
        private static int[] Trees(string output) => Lines(output, "tiles").Where(tiles => tiles.Contains("ForestTile"))
            .Select(tiles => int.Parse(Regex.Match(tiles, @"ForestTile (\d+) Tree").Groups[1].Value)).Distinct().ToArray();

        [Fact]
        public void TheTilesShowTheirResourcesHarvestedTreesGoAndGrowBack()
        {
            // Stops once three different forest tree counts have been printed.
            string output = new GameProcess(assetsFolder: CheatsEnabled.Value).RunUntil(
                printed => Trees(printed).Length == 3,
                Then(NewRun, "key LeftControl+U", "frames 60", "key Alpha3", "key LeftControl+Alpha4"));

            int[] trees = Trees(output);
            // The first non-empty tiles line lists the four tile kinds with their counts.
            Assert.Matches(@"\d+ ForestTile \d+ Tree, \d+ MushroomSwampTile \d+ Mushroom, \d+ PlainTile, \d+ PoppyFieldTile \d+ Poppy", Lines(output, "tiles").First(tiles => tiles != ""));
            // The second count is below the first, showing trees harvested, and the third is
            // exactly one more, showing one tree grown back.
            Assert.True(trees[1] < trees[0] && trees[2] == trees[1] + 1, string.Join(", ", trees));
        }

        [Fact]
        public void AMemberAndItsWorkplaceArePointedAtAndClickedAndItWalksThereWithItsBehaviourIcon()
        {
            // Waits until Agent 1 stands on (3, 0) with the lumberCamp icon, then clicks its
            // workplace at x 1034 and the screen center at 960.
            string output = Saved("\"tick\":{\"round\":100}," + Home + ",\"buildings\":{\"buildings\":[{\"type\":39,\"active\":true,\"fireRadius\":1},{\"type\":21,\"q\":3,\"active\":true}]}," +
                                  "\"tribe\":{\"nextAgentId\":2,\"agents\":[{\"id\":1,\"name\":\"Zora\",\"body\":\"A1\",\"hair\":\"Hair2\",\"clothing\":\"Clothing2\",\"active\":true,\"assigned\":true,\"buildingQ\":3}]}")
                .RunUntil(printed => Regex.IsMatch(printed, @"members: Agent 1 \(3, 0\) @\d+,540 lumberCamp"),
                    Then(Continue, "move 1034 540", "mouse 0", "frames 2", "move 960 540", "mouse 0", "frames 2", "click map-mode-behaviour-map", "key Space"));

            string[] screens = output.Split("-- frame ").Skip(1).ToArray();
            // The indices count one screen per command after Continue's commands. Continue.Length
            // + 2 is the screen after the first "frames 2", and + 5 is the screen after the
            // second.
            string building = screens[Continue.Length + 2], member = screens[Continue.Length + 5];
            Assert.Contains("mouse over (3, 0) ForestTile, on LumberCamp", building);
            Assert.Matches(@"buildings: TheFire \(0, 0\) @960,540; LumberCamp \(3, 0\) @\d+,540\n", building);
            Assert.Contains("== selectedBuilding", building);
            Assert.Contains("mouse over (0, 0) PlainTile, on Agent 1", member);
            Assert.Contains("members: Agent 1 (0, 0) @960,540\n", member);
            Assert.Contains("== selectedAgent", member);
            Assert.Contains("Zora", member);
        }

        [Fact]
        public void TheAnimalsRoamTheHomeQuadrant()
        {
            // Stops once the animals lines, with their screen points stripped, stop being all
            // alike, which means an animal has changed tiles.
            string output = new GameProcess().RunUntil(printed => Lines(printed, "animals").Select(Tiles).Distinct().Count() > 1,
                Then(NewRun, "key Alpha3"));

            Assert.Matches(@"^Animal-1-Antelope \(-?\d+, -?\d+\) @\d+,\d+; Animal-2-Antelope \(", Lines(output, "animals")[0]);
        }

        /// <summary>
        /// The tiles a line names, without the screen points (which follow the camera).
        /// </summary>
        private static string Tiles(string line) => Regex.Replace(line, "@[0-9,]+", "");

        [Fact]
        public void ACaravanIsClickedAndMovesAlongItsWayToTheOutpost()
        {
            // Matches the caravan on any tile (0, 1) to (0, 9), so the run ends once it has left
            // its start.
            var moved = new Regex(@"caravans: Outpost-caravan-1 \(0, [1-9]\)");
            string output = Saved("\"tick\":{\"round\":100},\"journeys\":{\"outpostCaravans\":[{\"destination\":3}]}")
                .RunUntil(moved.IsMatch, Then(Continue, "move 960 540", "mouse 0", "frames 2", "key Space", "frames 100", "frames 100", "frames 100"));

            Assert.Contains("on Outpost-caravan-1\n", output);
            // The caravan starts at (0, 0) under the screen center, where the click selects it.
            Assert.Contains("caravans: Outpost-caravan-1 (0, 0) @960,540\n", output);
            Assert.Contains("== selectedCaravan", output);
        }

        [Fact]
        public void TheFogOfWarLiftsFromAQuadrantAsItIsExplored()
        {
            string output = new GameProcess(assetsFolder: CheatsEnabled.Value).Run(Then(NewRun, "hold W 200", "key LeftControl+E", "frames 400"));

            // Screens where nothing is clear yet are dropped, so fog[0] is the first screen
            // showing cleared fog.
            string[] fog = Lines(output, "fog of war").Where(line => !line.StartsWith("0 clear")).ToArray();
            Assert.Equal("37 clear, 0 dim, 24 at its edge", fog[0]);
            Assert.Matches(@", [1-9]\d* dim", fog[^1]);
            // The last tiles line is longer than the first because exploring reveals more tiles.
            Assert.True(Lines(output, "tiles")[^1].Length > Lines(output, "tiles")[0].Length);
        }

        [Fact]
        public void TheStrategyViewShowsItsFogTheQuadrantPointedAtAndTheWorldIcons()
        {
            string output = new GameProcess().Run(Then(NewRun, "wheel -60", "frames 40", "wheel -1", "frames 100", "move 951 537",
                "frames 60", "wheel 1", "frames 100"));

            string[] screens = output.Split("-- frame ").Skip(1).ToArray();
            // Counting commands from the end: ^5 follows "frames 100" after "wheel -1", ^3 follows
            // "frames 60" after the mouse moves to 951,537, and ^1 follows the last "frames 100".
            string strategy = screens[^5], west = screens[^3], normal = screens[^1];
            Assert.Contains("camera over (0, 0); view fog: normal;", output);
            Assert.Contains("view fog: strategy;", strategy);
            Assert.Contains("quadrants: Quadrant_Center (0, 0) @960,540\n", strategy);
            Assert.Contains("world icons: Forest Resource Cluster Icon (Center)", strategy);
            Assert.Matches(@"quadrants: Quadrant_West \(-4, -3\) @\d+,\d+\n", west);
            Assert.Contains("view fog: normal;", normal);
            // Back in the normal view, neither quadrants nor world icons are listed.
            Assert.DoesNotContain("quadrants:", normal);
            Assert.DoesNotContain("world icons:", normal);
        }

        [Fact]
        public void TheRainStopsAtTheEndOfTheDay()
        {
            // Saved five rounds before the check below sees day 2. The run ends when any screen
            // but the last shows "DAYS 2" with no weather line.
            string output = Saved("\"tick\":{\"round\":475},\"map\":{\"weather\":1,\"weatherIntensity\":1}")
                .RunUntil(printed => printed.Split("-- frame ")[..^1].Any(screen => screen.Contains("DAYS\n    2") && !screen.Contains("weather:")),
                    Then(Continue, "key Space"));

            Assert.Contains("weather: Weather - LightRain (0, 0) @960,540", output);
            // The last switch to RAIN=0 comes after the last switch to RAIN=1, so the rain ends
            // stopped.
            Assert.True(output.LastIndexOf("SetGlobalSwitch RAIN=0") > output.LastIndexOf("SetGlobalSwitch RAIN=1"));
        }

        [Fact]
        public void TheFloodRaisesTheWaterOverTiles()
        {
            // The run continues from round 2878 until a water animation appears.
            string output = Saved("\"tick\":{\"round\":2878}," + Home).RunUntil(printed => printed.Contains("WaterAnimationEntity"),
                Then(Continue, "key Space"));

            Assert.Matches(@"effects: .*WaterAnimationEntity \(-?\d+, -?\d+\) @\d+,\d+ over \d+ tiles", output);
        }

        [Fact]
        public void ResourcesOfTilesSavedUnderWaterStayHiddenAfterAContinue()
        {
            // Every home tile is saved with water and resources fields, and after two frames the
            // last tiles line is checked.
            string output = Saved("\"tick\":{\"round\":100}," + Home.Replace("\"exploration\":2", "\"exploration\":2,\"water\":3,\"resources\":2"))
                .Run(Then(Continue, "frames 2"));

            Assert.Contains("ForestTile 10 Tree", Lines(output, "tiles")[^1]);
            Assert.DoesNotMatch(@"PoppyFieldTile \d+ Poppy", Lines(output, "tiles")[^1]);
        }

        [Fact]
        public void TheLightFollowsTheTimeOfDay()
        {
            // "(?!0,)" rules out a sun value of exactly 0: "sun 0.4, Day" matches and "sun 0,
            // Night 1" does not. The run stops once the sun is up by day.
            string output = Saved("\"tick\":{\"round\":1435,\"speedLevel\":3}").RunUntil(printed => Regex.IsMatch(printed, @"light: sun (?!0,)[\d.]+, Day"),
                Then(Continue, "key Space"));

            // The sun is at 0 during the night before that.
            Assert.Contains("light: sun 0, Night 1\n", output);
        }

        [Fact]
        public void TheSunRisesInADisasterToo()
        {
            // Same stop as the daylight test, but the light must report Plague 1 while the sun is
            // up.
            string output = Saved("\"tick\":{\"round\":4400,\"speedLevel\":3}").RunUntil(printed => Regex.IsMatch(printed, @"light: sun (?!0,)[\d.]+, Plague 1"),
                Then(Continue, "key Space"));

            Assert.Matches(@"light: sun (?!0,)[\d.]+, Plague 1", output);
        }

        [Fact]
        public void AtNightTheShadowFogCoversTheUnlitTilesItsTentaclesReachOutAtTheFiresLightAndTheStormsLightningStrikes()
        {
            // Home[..^1] drops the map object's closing brace, so the weather fields join it as
            // "map":{"tiles":[...],"weather":2,"weatherIntensity":2}.
            string output = Saved("\"tick\":{\"round\":400,\"speedLevel\":3}," + Home[..^1] + ",\"weather\":2,\"weatherIntensity\":2}," +
                                  "\"buildings\":{\"buildings\":[{\"type\":39,\"active\":true,\"fireRadius\":1}],\"accounts\":[{\"amounts\":{\"amounts\":[{\"type\":12,\"amount\":100}]}}]}")
                .RunUntil(printed => printed.Contains("ShadowTentacle") && printed.Contains("~ Lightning PlaySound @Lightning"), Then(Continue, "key Space"));

            string[] screens = Screens(output);
            string night = screens.First(screen => screen.Contains("effects: ShadowFog"));
            // screens[Continue.Length] is the screen after "key Space". It shows hour 20 and no
            // shadow fog yet.
            Assert.Contains("HOURS\n    20\n", screens[Continue.Length]);
            Assert.DoesNotContain("ShadowFog", screens[Continue.Length]);
            // The night screen holds the fog over 30 tiles and a tentacle over 12.
            Assert.Contains("ShadowFog (0, 0) @960,540 over 30 tiles", night);
            Assert.Contains("ShadowTentacle (0, 0) @960,540 over 12 tiles", night);
            Assert.Contains("~ Lightning PlaySound @Lightning", output);
        }

        [Fact]
        public void ABuildingChosenInTheBuildMenuFollowsTheMouseTellsWhereItCannotStandAndAClickPlacesAndPaysForIt()
        {
            string output = new GameProcess().Run(Then(NewRun, "key B", "click root", "move 960 540", "move 1034 540", "mouse 0", "frames 2"));

            // The last four screens follow, in order, "move 960 540", "move 1034 540", "mouse 0"
            // and "frames 2".
            string[] screens = Screens(output)[^4..];
            Assert.Contains("buildings: PlaceBuildingEntity-LumberCamp (0, 0) @960,540 being placed;", screens[0]);
            Assert.Equal("Cannot be placed here", Document(screens[0], "tooltip").Trim());
            Assert.Contains("buildings: PlaceBuildingEntity-LumberCamp (3, 0) @1034,540 being placed;", screens[1]);
            Assert.Empty(Document(screens[1], "tooltip"));
            Assert.Contains("buildings: TheFire (0, 0) @960,540; LumberCamp (3, 0) @1034,540\n", screens[3]);
            Assert.Contains("== selectedBuilding", screens[3]);
            // Wood drops from 99 to 69, so the placement took 30.
            Assert.Equal(("99", "69"), (Wood(screens[0]), Wood(screens[3])));
        }

        /// <summary>
        /// Takes the first number in the resources bar, which these tests read as wood.
        /// </summary>
        private static string Wood(string screen) => Regex.Match(Document(screen, "resourcesBar"), @"\d+").Value;

        [Fact]
        public void AMemberTakenByTheShadowIsGrabbedByATentacle()
        {
            string output = new GameProcess(assetsFolder: CheatsEnabled.Value).Run(Then(NewRun, "key LeftControl+Alpha6", "frames 200"));

            Assert.Matches(@"tentacles: Shadow tentacle for Agent \d \(0, 0\) @960,540", output);
            // The last members line splits into 5 entries on ';'.
            Assert.Equal(5, Lines(output, "members")[^1].Split(';').Length);
            // Once the grab ends, the last screen lists no tentacles.
            Assert.DoesNotContain("tentacles:", GameProcess.LastScreen(output));
        }

        [Fact]
        public void LocustHivesArePointedAtAndClickedAndSpawnWithTheLocusts()
        {
            // Stops once one locust hives line splits into four entries on ';', that is, four
            // hives are listed.
            string output = Saved("\"tick\":{\"round\":1435}," + Home + ",\"eventsAndDisasters\":{\"locustHives\":[{\"q\":2,\"r\":-1,\"health\":100}]}")
                .RunUntil(printed => Lines(printed, "locust hives").Any(hives => hives.Split(';').Length == 4),
                    Then(Continue, "move 997 535", "mouse 0", "frames 2", "key Space"));

            Assert.Contains("on Locust Hive(0)\n", output);
            Assert.Contains("== selectedLocustHive", output);
            Assert.Matches(@"locust hives: Locust Hive\(0\) \(1, 0\) @\d+,\d+\n", output);
        }

        [Fact]
        public void TheMonumentShowsItsDeliveredDistrictsAndItsBuiltAltarWhereTheLedMemberStepsOntoTheBridge()
        {
            string output = Saved("\"tick\":{\"round\":100},\"buildings\":{\"monument\":{\"created\":true,\"r\":6,\"delivered\":[100,0,0,0],\"altarBuilt\":true,\"victim\":1}}," +
                                  "\"tribe\":{\"nextAgentId\":2,\"agents\":[{\"id\":1,\"name\":\"Zora\",\"body\":\"A1\",\"hair\":\"Hair2\",\"clothing\":\"Clothing2\",\"active\":true,\"r\":7,\"needs\":[3,3,3]}]}")
                .RunUntil(printed => printed.Contains("~ PlayerLightningSacrifice"), Then(Continue, "frames 10", "key Space"));

            // Checks only the last monument line printed.
            string monument = Lines(output, "monument")[^1];
            Assert.Matches(@"^Wood district \(-2, 6\) @\d+,\d+; Pillar Short .*; Altar \(0, 7\) @\d+,\d+; Cloud \(0, 6\)", monument);
            Assert.DoesNotContain("Stone district", monument);
            // Captures the altar's screen y, the number after the comma in its @x,y point.
            string altarHeight = Regex.Match(monument, @"Altar \(0, 7\) @\d+,(\d+)").Groups[1].Value;
            string member = Lines(output, "members")[^1];
            Assert.Matches(@"^Agent 1 \(0, 7\) @\d+,\d+$", member);
            // The member shares the altar's tile but its line must not end in the altar's y, so it
            // is drawn at another height.
            Assert.DoesNotMatch($@",{altarHeight}$", member);
        }

        [Fact]
        public void TheSpiritsOfTheForestChosenInARunComeOverItsTreesAtNoon()
        {
            // Two tiles are saved with resources, plus one tree's chosen spiritual upgrades. The
            // run stops once the spirits effect appears.
            string output = Saved("\"tick\":{\"round\":235},\"map\":{\"tiles\":[{\"q\":3,\"exploration\":2,\"resources\":4},{\"r\":3,\"exploration\":2,\"resources\":2}]}," +
                                  "\"journeys\":{\"spiritualUpgradeTrees\":[{\"treeType\":1,\"chosenUpgrades\":[3,5]}]}")
                .RunUntil(printed => printed.Contains("effects: SpiritsOfTheForest"), Then(Continue, "key Space"));

            Assert.Matches(@"effects: SpiritsOfTheForest VFX \(Center\) \(\d, \d\) @\d+,\d+ over 2 tiles\n", output);
            // The effect is printed after the switch to noon.
            Assert.True(output.IndexOf("effects: SpiritsOfTheForest") > output.IndexOf("~ GlobalParameter SetGlobalSwitch timeOfDay=Noon"));
        }

        [Fact]
        public void AClickOnTheGroundShowsTheEffectOfItsKindOfTile()
        {
            string output = new GameProcess().Run(Then(NewRun, "move 1000 560", "mouse 0", "frames 2"));

            // The click at 1000,560 lands on tile (1, 1), a plain.
            Assert.Contains("mouse over (1, 1) PlainTile\n", output);
            Assert.Matches(@"visual effects: Plain \(1, 1\) @\d+,\d+", GameProcess.LastScreen(output));
            // The footstep sound plays with the plain's switch.
            Assert.Contains("~ Player_Footstep PlaySound @Plain", output);
        }

        [Fact]
        public void WithTheMacroTileDebugMeshesOnTheyAreDrawnOverTheTiles()
        {
            // A new run with the debug-mesh setting on, checked on its last screen.
            string output = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("drawMacroTileDebugMeshes", "true"))).Run(NewRun);

            Assert.Matches(@"macro tile debug meshes: .*MacroTileMesh-Small \(0, 0\) @\d+,\d+ over \d+ tiles", GameProcess.LastScreen(output));
        }
    }
}
