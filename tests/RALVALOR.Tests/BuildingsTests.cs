/*
 * Drives the game process with scripted input and reads the screens it prints, to follow buildings
 * through a run. One test starts a new run, places a spirit lodge and a red medicine farm and
 * staffs both. The other loads a save, begins the expansion act, then places and staffs a tinkery.
 * Each run stops once a chosen slot of the resources bar no longer reads "0". The assertions then
 * pick screens by their position after the opening commands, so a change to a command list has to
 * move the screen indices with it.
 */
using System.Linq;
using Xunit;
using static RALVALOR.Tests.Play;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The buildings of a run, from the game's start: unlocked by the acts, placed, staffed and at work in their areas.
    /// </summary>
    public class BuildingsTests
    {
        /// <summary>
        /// The two clicks that put an agent into the selected building's first empty worker row;
        /// the first test sends them once for each building it places.
        /// </summary>
        private static readonly string[] Staff = { "click agents-empty-rows.root", "click agent 2" };

        [Fact]
        public void AMedicineFarmShowsItsAreaWhilePlacedAndItsWorkersGatherItsHerbsThereForTheSpiritLodge()
        {
            // Stops on the first screen whose resources bar has a seventh label (index 6) that
            // reads anything but "0"; ElementAtOrDefault gives null on a shorter bar, which the
            // property pattern rejects instead of throwing.
            string output = new GameProcess().RunUntil(printed => Bar(GameProcess.LastScreen(printed)).ElementAtOrDefault(6) is { } red && red != "0",
                Then(NewRun, new[] { "click continue-button", "move 30 30", "key B", "click building-buttons-right.root 3", "move 997 525", "mouse 0",
                    "frames 2", "click building-buttons-left.root 10", "move 923 525", "mouse 0", "frames 2" }
                    .Concat(Staff).Concat(new[] { "click agent-rows.root", "key Escape" }).Concat(Staff).Append("key Alpha3").ToArray()));

            // Screen indices below are counted from the end of the NewRun commands, so adding or
            // removing a scripted command before a checked screen shifts what each index points
            // at.
            string[] screens = Screens(output);
            Assert.Contains("PlaceBuildingEntity-SpiritLodge (2, -1)", screens[NewRun.Length + 4]);
            // While the spirit lodge is being placed, its screen shows no building area; only the
            // farm's placement below reports one.
            Assert.DoesNotContain("building area", screens[NewRun.Length + 4]);
            Assert.Contains("building area: 16 tiles\n", screens[NewRun.Length + 8]);
            Assert.Contains("PlaceBuildingEntity-RedMedicineFarm (-1, -1)", screens[NewRun.Length + 8]);
            string end = screens[^1];
            // The positions after @ differ from the cursor moves by a pixel (997 to 998, 923 to
            // 922), so the check pins where the buildings ended up, not where the pointer was.
            Assert.Contains("buildings: TheFire (0, 0) @960,540; SpiritLodge (2, -1) @998,525; RedMedicineFarm (-1, -1) @922,525\n", end);
            Assert.Contains("Red medicine farm\n", Document(end, "selectedBuilding"));
            // The worker lines are matched with their exact indentation and line breaks, so a
            // change to the selected building document's layout breaks this check even if the
            // staffing is right.
            Assert.Contains("Workers\n          2\n          2\n", Document(end, "selectedBuilding"));
            Assert.Equal("29", Bar(screens[NewRun.Length + 10])[0]);
            Assert.NotEqual("0", Bar(end)[6]);
        }

        [Fact]
        public void AnExpansionBuildingIsPlacedOnceTheActBeginsAndItsWorkerMakesResearchPoints()
        {
            // Starts from a save instead of a new run: tiles (0, 0) and (1, 0) are explored, one
            // active agent with id 1 exists, only the fire stands, and the single account holds 60
            // wood and 20 stone; the tinkery is later placed on tile (1, 0).
            GameProcess game = WithSave(new GameProcess(), "{\"tick\":{\"round\":1435,\"speedLevel\":3},\"map\":{\"tiles\":[{\"q\":0,\"r\":0,\"exploration\":1}," +
                "{\"q\":1,\"r\":0,\"exploration\":1}]},\"tribe\":{\"nextAgentId\":2,\"agents\":[{\"id\":1,\"name\":\"Ada\",\"body\":\"A1\",\"hair\":\"Hair2\"," +
                "\"clothing\":\"Clothing2\",\"active\":true,\"needs\":[3,3,3]}]},\"buildings\":{\"buildings\":[{\"type\":\"TheFire\",\"active\":true,\"fireRadius\":1}]," +
                "\"accounts\":[{\"amounts\":{\"amounts\":[{\"type\":\"Wood\",\"amount\":60},{\"type\":\"Stone\",\"amount\":20}]}}]}}");

            // Here the stop condition watches index 4 of the resources bar, the slot the last
            // assertion expects to be nonzero once the tinkery's worker has produced.
            string output = game.RunUntil(printed => Bar(GameProcess.LastScreen(printed)).ElementAtOrDefault(4) is { } points && points != "0",
                Then(Continue, "key Space", "point Expansion:", "key B", "click building-buttons-left.root 7", "move 985 540", "mouse 0",
                    "frames 2", "click agents-empty-rows.root", "click agent 1"));

            string[] screens = Screens(output);
            // The screen right after Continue must still show the Arrival act in the time bar,
            // which shows that the Expansion act only starts with the key presses that follow.
            Assert.Contains("Arrival:", Document(screens[Continue.Length], "timeBar"));
            Assert.Contains("buildings: TheFire (0, 0) @960,540; Tinkery (1, 0) @985,540\n", screens[Continue.Length + 6]);
            string end = screens[^1];
            Assert.Contains("Tinkery\n", Document(end, "selectedBuilding"));
            Assert.Contains("Workers\n          1\n          2\n", Document(end, "selectedBuilding"));
            Assert.NotEqual("0", Bar(end)[4]);
        }

        /// <summary>
        /// Splits the resources bar's labels on single spaces, so every index used on the result is
        /// a position in that space-separated sequence.
        /// </summary>
        private static string[] Bar(string screen) => Labels(screen, "resourcesBar").Split(' ');
    }
}
