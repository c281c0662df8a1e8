/*
 * Drives the game as a separate process through scripted input commands and checks the text
 * screens it prints back. Each test starts a new run or continues a save, then sends clicks,
 * hotkeys, pointer moves, wheel turns and frame waits. It then keeps the last screens so that each
 * index lines up with one command. Helpers read the speed, a tooltip or a resource number out of a
 * screen, and Document narrows a screen to one named window or panel, which the tests expect to be
 * empty once that panel is closed. Save-based tests write their state as JSON text placed after a
 * small tick record.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static RALVALOR.Tests.Play;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The Main scene's windows and the panels of what the player selects, run from the game's start: opened by their
    /// buttons and hotkeys, showing the model and changing it.
    /// </summary>
    public class WindowsAndPanelsTests
    {
        /// <summary>
        /// JSON fragment for a tribe of two active members, Aila with id 1 and Bram with id 2,
        /// whose nextAgentId is one past the highest id. It is spliced after a comma into Saved's
        /// object, so it has to stay a bare "key":value pair with no braces of its own.
        /// </summary>
        private static readonly string Members =
            "\"tribe\":{\"nextAgentId\":3,\"agents\":[" +
            "{\"id\":1,\"name\":\"Aila\",\"body\":\"A1\",\"hair\":\"Hair2\",\"clothing\":\"Clothing2\",\"active\":true,\"needs\":[3,3,3],\"traits\":[3,3,3]}," +
            "{\"id\":2,\"name\":\"Bram\",\"body\":\"A1\",\"hair\":\"Hair2\",\"clothing\":\"Clothing2\",\"r\":1,\"active\":true,\"needs\":[3,3,3],\"traits\":[3,3,3]}]}";

        /// <summary>
        /// A fresh game whose assets carry the cheatsEnabled setting set to true; the tests that
        /// press LeftControl combinations start from this one.
        /// </summary>
        private static GameProcess WithCheats() => new(assetsFolder: GameProcess.AssetsWithSettings(("cheatsEnabled", "true")));

        /// <summary>
        /// A game whose save game holds the run's state given (the rest as a new run has it).
        /// </summary>
        private static GameProcess Saved(string gameData) =>
            WithSave(new GameProcess(), $"{{\"tick\":{{\"round\":100,\"speedLevel\":1}},{gameData}}}");

        /// <summary>
        /// The tooltip text with its surrounding whitespace trimmed; the expected tooltips separate
        /// their parts with " /  / ".
        /// </summary>
        private static string Tooltip(string screen) => Document(screen, "tooltip").Trim();

        /// <summary>
        /// Finds the first line that holds nothing but PAUSED or one digit followed by X, such as
        /// "1X". If no line matches, the failed match's group value is an empty string, so an empty
        /// string comes back.
        /// </summary>
        private static string Speed(string screen) => Regex.Match(screen, @"\n\s+(PAUSED|\dX)\n").Groups[1].Value;

        /// <summary>
        /// Returns, as text, the number at that index among the numbers standing alone on a line of
        /// the resources bar. With index 3 the fourth such number is read, which the tests see drop
        /// from 20 to 10 when a 10 Influence cost is paid. An index past the last match throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string Resource(string screen, int index) =>
            Regex.Matches(Document(screen, "resourcesBar"), @"^\s+(\d+)$", RegexOptions.Multiline)[index].Groups[1].Value;

        [Fact]
        public void TheControlBarButtonsAndTheHotkeysOpenTheWindowsWhichPauseAndEscapeOrARightClickCloseTheLastOne()
        {
            // Opened in this order, one command each, so screens[1] to screens[7] follow these
            // clicks.
            string[] buttons = { "tribe", "agents", "cohesion", "philosophies", "faith", "building", "building-upgrades" };
            string output = new GameProcess().Run(Then(NewRun, buttons.Select(button => $"click {button}")
                .Concat(new[] { "key Escape", "mouse 1", "key K", "key P", "key C", "key G", "key T", "key F", "key J", "click current-act" })
                .ToArray()));

            // Seventeen commands follow NewRun and eighteen screens are kept, so screens[0] comes
            // before them and screens[k] follows the k-th command. screens[8] follows Escape,
            // screens[9] the right click (mouse 1), and screens[10] to screens[16] the hotkeys K
            // through J.
            string[] screens = Screens(output)[^18..];
            // With only the tribe window open the game still runs at 1X; screens[2], after the
            // agents window opens, reads PAUSED.
            Assert.Equal("1X", Speed(screens[1]));
            Assert.Equal("PAUSED", Speed(screens[2]));
            string all = screens[7];
            Assert.All(new[] { "tribeWindow", "agentsWindow", "cohesionWindow", "philosophies", "spiritualUpgrades", "buildingWindow", "buildingUpgradesWindow" },
                window => Assert.NotEmpty(Document(all, window)));
            Assert.Contains("Zora", Document(all, "agentsWindow"));
            Assert.Contains("Religious schism", Document(all, "cohesionWindow"));
            // Escape closes only the upgrades window, which was opened last; the building window
            // below it stays open until the right click.
            Assert.Empty(Document(screens[8], "buildingUpgradesWindow"));
            Assert.NotEmpty(Document(screens[8], "buildingWindow"));
            Assert.Empty(Document(screens[9], "buildingWindow"));
            Assert.Empty(Document(screens[10], "spiritualUpgrades"));
            // After key G the tribe window is still open and the game is back at 1X; key T then
            // closes it in screens[14].
            Assert.NotEmpty(Document(screens[13], "tribeWindow"));
            Assert.Equal("1X", Speed(screens[13]));
            Assert.Empty(Document(screens[14], "tribeWindow"));
            Assert.Empty(Document(screens[15], "spiritualUpgrades"));
            // Key J opens the current act and pauses the game; clicking the act in screens[17]
            // closes it.
            string act = Document(screens[16], "currentAct");
            Assert.Contains("Arrival: The tribe arrives", act);
            Assert.Contains("LUMBER CAMP", act);
            Assert.Equal("PAUSED", Speed(screens[16]));
            Assert.Empty(Document(screens[17], "currentAct"));
        }

        [Fact]
        public void TheBuildMenuTellsCostsAndRequirementsAndAClickOnAPlaceableBuildingStartsItsPlacement()
        {
            string output = new GameProcess().Run(Then(NewRun, "key B", "point root 2", "point root 13", "click root 2",
                "click root", "key Escape", "key Escape"));

            // Seven commands follow NewRun and seven screens are kept, so screens[0] follows key B
            // and each later index follows one more command.
            string[] screens = Screens(output)[^7..];
            // The build menu lists 24 entries, counted by their #root markers.
            Assert.Equal(24, Regex.Matches(Document(screens[0], "buildingWindow"), "#root").Count);
            Assert.Equal("Hunters hall /  / 30 Wood  10 Stone    /  / Its workers hunt and bring in food. /  / Requires: Arrival, Lumber camp /  / " +
                         "The hunters share the meat and keep the bones.", Tooltip(screens[1]));
            Assert.StartsWith("Tent /  / 20 Wood    /  / Members sleep here at night, one to a bed. /  / Limit: 6 per camp", Tooltip(screens[2]));
            // Pointing at an entry plays no click sound; the click on entry 2 in screens[3] does.
            Assert.DoesNotContain("~ uiClick", screens[2]);
            Assert.Contains("~ uiClick PlaySound", screens[3]);
            // The first Escape after the click on root still leaves the build menu open, and the
            // second one closes it.
            Assert.NotEmpty(Document(screens[5], "buildingWindow"));
            Assert.Empty(Document(screens[6], "buildingWindow"));
        }

        [Fact]
        public void UnlockingAnUpgradeTierPaysItsCostsAndAnUpgradeWithoutResourcesIsRefused()
        {
            string output = new GameProcess().Run(Then(NewRun, "key U", "point unlock-button", "click unlock-button",
                "click unlock-button 2", "point root 4", "click root 4"));

            // screens[0] follows key U, then come a point, the paid unlock click, a second unlock
            // click, a point and a click on root 4.
            string[] screens = Screens(output)[^6..];
            Assert.Contains("First tier\n          [] #unlock-button\n            Unlock\n", Document(screens[0], "buildingUpgradesWindow"));
            Assert.Equal("10 Influence", Tooltip(screens[1]));
            // Unlocking takes 10 from the fourth resource, which reads 20 before and 10 after; the
            // second unlock click leaves it at 10 in screens[3].
            Assert.Equal(("20", "10"), (Resource(screens[1], 3), Resource(screens[2], 3)));
            Assert.DoesNotContain("Unlock\n", Document(screens[2], "buildingUpgradesWindow"));
            Assert.Equal("10", Resource(screens[3], 3));
            Assert.StartsWith("Lumber camps yield +10% wood. /  / 30 Wood  10 Research points", Tooltip(screens[4]));
            // Across all six screens the Ui_Click sound appears once, so only one of the three
            // clicks plays it.
            Assert.Single(Regex.Matches(string.Concat(screens), "~ Ui_Click"));
            // After the click on root 4 the first resource reads 99.
            Assert.Equal("99", Resource(screens[5], 0));
        }

        [Fact]
        public void EachSpiritualTreeOffersItsUpgradesInItsPopupOnceItsGoalIsReached()
        {
            string output = WithCheats().Run(Then(NewRun, "key K", "key LeftControl+Alpha9", "click spiritual-upgrade-1 2",
                "point option1", "click option-later", "click spiritual-upgrade-1 3", "click option2", "click spiritual-upgrade-1",
                "click option1", "point spiritual-upgrade-icon"));

            // screens[0] follows key K, and screens[1] follows the cheat key LeftControl+Alpha9,
            // which moves the Path of fire progress from 0 to 50 of 50.
            string[] screens = Screens(output)[^10..];
            Assert.Contains("Path of fire\n        0\n        50\n", Document(screens[0], "spiritualUpgrades"));
            Assert.Contains("Path of fire\n        50\n        50\n      [] #spiritual-upgrade-1\n        PICK A NEW UPGRADE", Document(screens[1], "spiritualUpgrades"));
            Assert.Contains("First gift of the sun", Document(screens[2], "spiritualUpgradesChooseUpgrade"));
            Assert.Equal("Yellow medicine farms yield +25% medicine. /  / The sun rises for those who wait for it.", Tooltip(screens[3]));
            // option-later closes the popup without picking an upgrade.
            Assert.Empty(Document(screens[4], "spiritualUpgradesChooseUpgrade"));
            Assert.Contains("ROOT BLESSING", Document(screens[5], "spiritualUpgradesChooseUpgrade"));
            Assert.Contains("EMBER BLESSING", Document(screens[7], "spiritualUpgradesChooseUpgrade"));
            // After two picks the progress reads 0 again and the goal reads 100 instead of 50.
            Assert.Contains("Path of fire\n        0\n        100\n", Document(screens[9], "spiritualUpgrades"));
            Assert.StartsWith("Ember blessing /  / Red medicine farms yield +25% medicine.", Tooltip(screens[9]));
        }

        [Fact]
        public void PhilosophiesTellTheirEffectsAndGoRoundTheQuadrantsOnceAnOutpostIsUnlocked()
        {
            string output = WithCheats().Run(Then(NewRun, "key P", "point philosophy-control", "point axis-indicator-tooltip-parent",
                "key P", "hold W 300", "key LeftControl+M", "key P", "click next-quadrant", "click next-quadrant"));

            // screens[0] follows the first key P, screens[6] the third one, and screens[7] and
            // screens[8] the two next-quadrant clicks.
            string[] screens = Screens(output)[^9..];
            // Before an outpost is unlocked the philosophies window has no next-quadrant button.
            Assert.DoesNotContain("#next-quadrant", Document(screens[0], "philosophies"));
            Assert.StartsWith("Control bias /  / In Center the control faction's sentiment rises up to 10.", Tooltip(screens[1]));
            Assert.EndsWith("In Center the improvement faction's sentiment rises up to 0.", Tooltip(screens[2]));
            // Starting from Center, one next-quadrant click shows North and the second one comes
            // back to Center.
            Assert.Contains("[] #prev-quadrant\n      Center\n", Document(screens[6], "philosophies"));
            Assert.Contains("[] #prev-quadrant\n      North\n", Document(screens[7], "philosophies"));
            Assert.Contains("[] #prev-quadrant\n      Center\n", Document(screens[8], "philosophies"));
        }

        [Fact]
        public void TheTribeWindowRaisesToleranceAndLowersStabilityForInfluence()
        {
            string output = new GameProcess().Run(Then(NewRun, "key T", "point tolerance-scale", "click increment-tolerance-button",
                "point tolerance-scale", "click decrement-stability-button", "point stability-scale", "point section-fear"));

            // Seven commands and seven screens, so screens[0] follows key T.
            string[] screens = Screens(output)[^7..];
            Assert.Matches(@"Fear\n\s+\d+\n\s+Discontent\n\s+\d+\n\s+Tolerance\n", Document(screens[0], "tribeWindow"));
            Assert.Contains("Members get along at half of their meetings.", Tooltip(screens[1]));
            Assert.Contains("Members get along more often than they quarrel.", Tooltip(screens[3]));
            Assert.Contains("Panic and riots break out 10 points sooner.", Tooltip(screens[5]));
            // Each change costs 10 of the fourth resource: 20 before, 10 after raising tolerance
            // and 0 after lowering stability.
            Assert.Equal(new[] { "20", "10", "0" }, new[] { screens[1], screens[2], screens[4] }.Select(screen => Resource(screen, 3)));
            Assert.Contains("Base fear: 10", Tooltip(screens[6]));
        }

        [Fact]
        public void TheCohesionWindowShowsTheFactionsTheTribeHas()
        {
            // The save gives the tribe two factions, both Visible. Key C opens the window and the
            // pointer rests on a faction before the last screen is read.
            string output = Saved("\"tribe\":{\"factions\":[\"Visible\",\"Visible\"]}").Run(Then(Continue, "key C", "point faction"));

            string cohesion = Document(GameProcess.LastScreen(output), "cohesionWindow");
            // The Control faction has no members and a strength of 0.
            Assert.Contains("Factions\n            Control\n            0 members\n            Strength 0\n            Philosophical\n            Freedom", cohesion);
            Assert.Contains("Inner conflicts\n          Religious schism\n          Green faith\n          versus\n          Yellow faith", cohesion);
        }

        [Fact]
        public void AJourneyIsLoadedOutStartedWaitsForItsEventsChoicesAndBringsItsRewardsHome()
        {
            string output = WithCheats().Run(Then(NewRun, "key LeftControl+U", "frames 5", "click ExplorerPlatform",
                "click journey-button", "click journey-open-button", "click agent-slots-empty.root", "key Escape",
                "click agent-slots-empty.root", "click agent-card-details 2", "click agent-slots-empty.root",
                "click agent-card-details 2", "click amount-label", "click start-journey", "click start-journey-acknowledge",
                "key LeftControl+J", "frames 5", "key Escape", "click ongoing", "click option", "click take-all", "click return",
                "key LeftControl+J", "frames 5", "click prepare-for-conclusion", "click collect-rewards"));

            // Twenty-five commands follow NewRun and twenty-five screens are kept, each "frames 5"
            // counting as one command. So screens[0] follows LeftControl+U and screens[4] the
            // click on journey-open-button.
            string[] screens = Screens(output)[^25..];
            string loadout = Document(screens[4], "journeyWindow");
            Assert.Contains("The first journey north\n        Sectors uncovered\n        0\n        Preparations\n", loadout);
            Assert.Contains("[SET OUT] #start-journey (disabled)", loadout);
            Assert.Contains("Zora", Document(screens[5], "journeyWindow"));
            // Escape closes the member picker without placing anyone.
            Assert.DoesNotContain("#agent-card-details", Document(screens[6], "journeyWindow"));
            // Two picks of the second card fill the slots with Gorm, then Fenn.
            Assert.Matches(@"\[\] #root\n\s+Gorm\n(.*\n){2}\s+\[\] #root\n\s+Fenn\n", Document(screens[10], "journeyWindow"));
            Assert.Contains("Inventory\n            []\n                1\n", Document(screens[11], "journeyWindow"));
            Assert.Contains("On the way\n        The explorers have set out.", Document(screens[12], "journeyWindow"));
            // start-journey-acknowledge closes the window, and it stays closed after
            // LeftControl+J, five frames and Escape (screens[16]), until ongoing is clicked.
            Assert.Empty(Document(screens[13], "journeyWindow"));
            Assert.Empty(Document(screens[16], "journeyWindow"));
            Assert.Matches(@"Chapter 1\n(.*\n)+\s+\[.+\] #option\n", Document(screens[17], "journeyWindow"));
            Assert.Contains("~ UIJourneyTavernChoiceClick PlaySound", screens[17]);
            // After take-all and return, no confirmation dialog is open.
            Assert.Empty(Document(screens[20], "confirmationDialog"));
            Assert.Contains("Home again\n        The explorers are back.", Document(screens[22], "journeyWindow"));
            Assert.Contains("The explorers bring back:", Document(screens[23], "journeyWindow"));
            // Collecting the rewards closes the window, and the building panel offers a new
            // journey.
            Assert.Empty(Document(screens[24], "journeyWindow"));
            Assert.Contains("#journey-open-button\n            Start a journey", Document(screens[24], "selectedBuilding"));
        }

        [Fact]
        public void AnOutpostIsSetUpAfterItsConfirmationAndItsCaravanSentWithThePickedMembersShowsItsHudWhenClicked()
        {
            string output = WithCheats().Run(Then(NewRun, "wheel -60", "frames 40", "wheel -1", "frames 60", "move 960 550",
                "frames 30", "key LeftControl+E", "frames 5", "click UnlockButton", "click confirm-button",
                "click agent-card-details", "click agent-card-details 2", "click send-outpost-caravan-button", "wheel 1",
                "frames 60", "click Caravan"));

            // Sixteen commands and sixteen screens. screens[5] follows the 30-frame wait after the
            // pointer moves, and screens[7] the wait after LeftControl+E.
            string[] screens = Screens(output)[^16..];
            // Before the cheat key the North unlock button is disabled; after it, the button is
            // enabled.
            Assert.Contains("== UnlockQuadrantView (in the world)\n  North\n  [Unlock] #UnlockButton (disabled)", screens[5]);
            Assert.Contains("[Unlock] #UnlockButton\n", screens[7]);
            // The unlock click asks for confirmation and shows the cost of 20 Wood and 10 Food;
            // confirming opens the caravan panel.
            Assert.Contains("Unlock this quadrant?: /  / 20 Wood  10 Food", Document(screens[8], "confirmationDialog"));
            string send = Document(screens[9], "sendOutpostCaravan");
            Assert.Contains("EXPLORE NORTH", send);
            // After two cards are picked, the panel shows North with 2 and 3, and Zora among the
            // cards.
            Assert.Contains("North\n      2\n      3\n          [] #agent-card-details\n            Zora\n", Document(screens[11], "sendOutpostCaravan"));
            // Sending closes the panel, and the quadrant's button now reads Send caravan,
            // disabled.
            Assert.Empty(Document(screens[12], "sendOutpostCaravan"));
            Assert.Contains("[Send caravan] #SetupOutpostButton (disabled)", screens[12]);
            string hud = Document(screens[15], "selectedCaravan");
            // Clicking the caravan shows its panel: an outpost trip from Center to North with 2
            // members and its 10 Food and 20 Wood.
            Assert.Contains("Outpost\n      None\n      Center\n      North\n      2 members travel to North.\n      10 Food  20 Wood", hud);
        }

        [Fact]
        public void TheSelectedBuildingShowsItsPartsGoesRoundTheBuildingsAndTakesWorkersAndListsSleepers()
        {
            string output = Saved(Members + ",\"buildings\":{\"buildings\":[{\"type\":\"TheFire\",\"active\":true,\"fireRadius\":2}," +
                                  "{\"type\":\"LumberCamp\",\"q\":3,\"r\":-1,\"active\":true},{\"type\":\"Tent\",\"q\":-2,\"r\":1,\"active\":true}]," +
                                  "\"accounts\":[{\"quadrant\":\"Center\",\"amounts\":{\"amounts\":[{\"type\":\"Wood\",\"amount\":100}]}}]}")
                .Run(Then(Continue, "click TheFire", "click increment", "key E", "click agents-empty-rows.root", "click agent 2",
                    "key Q", "click active-toggle", "key Q", "click close-button"));

            // Nine commands follow Continue and nine screens are kept, so screens[0] follows the
            // click on TheFire.
            string[] screens = Screens(output)[^9..];
            string fire = Document(screens[0], "selectedBuilding");
            // The light radius starts at the saved fireRadius of 2, and increment raises it to 3
            // in screens[1].
            Assert.Contains("The fire\n      [] #next-building\n      [] #active-toggle (active)\n          Light radius\n            [] #decrement\n            2\n", fire);
            Assert.Contains("2.0 Wood / 1h\n          Night horn settings", fire);
            Assert.Contains("            3\n", Document(screens[1], "selectedBuilding"));
            // Key E moves on to the lumber camp, with 0 of 3 workers.
            Assert.Contains("Lumber camp\n      [] #next-building", Document(screens[2], "selectedBuilding"));
            Assert.Contains("Workers\n          0\n          3\n", Document(screens[2], "selectedBuilding"));
            // Adding a member from the empty row gives 1 of 3 workers, Aila.
            Assert.Contains("Workers\n          1\n          3\n              [] #root\n                Aila\n", Document(screens[4], "selectedBuilding"));
            // Key Q goes back to the fire.
            Assert.Contains("The fire", Document(screens[5], "selectedBuilding"));
            Assert.Contains("~ Building_Active_State SetSwitch Inactive @TheFire", screens[5]);
            // The second key Q reaches the tent, whose panel shows Beds with 0 and 4.
            Assert.Contains("Beds\n          0\n          4\n          [] #button-pillage", Document(screens[7], "selectedBuilding"));
            // close-button clears the panel.
            Assert.Empty(Document(screens[8], "selectedBuilding"));
        }

        [Fact]
        public void TheSelectedMemberIsRenamedGoesRoundTheTribeAndEscapeCollapsesItsExpandedPanel()
        {
            string output = new GameProcess().Run(Then(NewRun, "click Agent", "click agent-name-label", "set agent-name-text-field Kira",
                "key Return", "key E", "click expand-button", "key Escape", "key Escape"));

            // screens[0] follows the click on the member, and screens[3] the Return that confirms
            // the new name Kira.
            string[] screens = Screens(output)[^8..];
            string member = Document(screens[0], "selectedAgent");
            Assert.Contains("Zora", member);
            Assert.Contains("Traits\n            Bravery\n            5\n", member);
            Assert.Contains("Kira", Document(screens[3], "selectedAgent"));
            // Key E moves on to the next member, Gorm.
            Assert.Contains("Gorm", Document(screens[4], "selectedAgent"));
            // Expanding pauses the game; the first Escape only collapses the panel and the second
            // one closes it.
            Assert.Contains("[COLLAPSE] #collapse-button", Document(screens[5], "selectedAgent"));
            Assert.Equal("PAUSED", Speed(screens[5]));
            Assert.Contains("[EXPAND] #expand-button", Document(screens[6], "selectedAgent"));
            Assert.Empty(Document(screens[7], "selectedAgent"));
        }

        [Fact]
        public void ATradeRouteLoadsResourcesAndPassengersAndIsStartedAndStopped()
        {
            string output = Saved(Members + ",\"map\":{\"quadrants\":[{\"id\":\"North\",\"status\":\"Unlocked\"}," +
                                  "{\"id\":\"South\",\"status\":\"Unlocked\"}]}," +
                                  "\"buildings\":{\"buildings\":[{\"type\":\"TradePost\",\"q\":3,\"r\":-1,\"active\":true}]," +
                                  "\"accounts\":[{\"quadrant\":\"Center\",\"amounts\":{\"amounts\":[{\"type\":\"Wood\",\"amount\":100}]}}]}")
                .Run(Then(Continue, "click TradePost", "click open-trade-route-button", "click to.select-next-quadrant",
                    "click increment-amount-to-trade 11", "click agent-slots-empty.root", "click agent-card-details", "click toggle-route",
                    "click open-trade-route-button", "click toggle-route"));

            // screens[1] follows open-trade-route-button. The route starts at North, and
            // select-next moves it to South.
            string[] screens = Screens(output)[^9..];
            string route = Document(screens[1], "selectedTradeRoute");
            Assert.Contains("SELECTED TRADE ROUTE 1", route);
            Assert.Contains("Trade post 1\n      [] #select-previous-quadrant\n      North\n", route);
            // The start button is disabled at first; after the 11 increments it is enabled.
            Assert.Contains("[Start the route] #toggle-route (disabled)", route);
            Assert.Contains("Trade post 1\n      [] #select-previous-quadrant\n      South\n", Document(screens[2], "selectedTradeRoute"));
            Assert.Contains("            100\n            [] #decrement-amount-to-trade\n            1\n", Document(screens[3], "selectedTradeRoute"));
            Assert.DoesNotContain("#toggle-route (disabled)", Document(screens[3], "selectedTradeRoute"));
            // Aila boards as a passenger; toggle-route then starts the route and the panel closes
            // in screens[6].
            Assert.Contains("Passengers\n          [] #root\n              Aila\n", Document(screens[5], "selectedTradeRoute"));
            Assert.Empty(Document(screens[6], "selectedTradeRoute"));
            Assert.Contains("~ UserInterface_TradeRoutes_Toggled PlaySound", screens[5]);
            // Reopening shows Stop the route, and toggling again shows Start the route.
            Assert.Contains("[Stop the route] #toggle-route", Document(screens[7], "selectedTradeRoute"));
            Assert.Contains("[Start the route] #toggle-route", Document(screens[8], "selectedTradeRoute"));
        }

        [Fact]
        public void AClickedLocustHiveShowsItsHudWhichGoesRoundTheHives()
        {
            string output = WithCheats().Run(Then(NewRun, "key LeftControl+P", "frames 5", "click LocustHive", "click select-next",
                "key Escape"));

            // Four screens are kept: screens[0] follows the five-frame wait and screens[1] the
            // click on the hive.
            string[] screens = Screens(output)[^4..];
            // The panel shows the hive's health as 100 and 100, with buttons to go round the
            // hives; Escape closes it.
            Assert.Contains("[] #select-previous\n    Locust hive\n    [] #select-next\n    A hive breeding locusts.\n    Health\n    100\n    100",
                Document(screens[1], "selectedLocustHive"));
            Assert.Contains("~ UiClick PlaySound", screens[1]);
            Assert.Empty(Document(screens[3], "selectedLocustHive"));
        }
    }
}
