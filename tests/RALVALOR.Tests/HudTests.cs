/*
 * Plays the game in a separate process, from a new run or a continued save, and checks the printed
 * heads-up display screen by screen. Each test adds its input commands to a starting sequence with
 * Then and runs them through GameProcess. It cuts the output into screens and usually keeps as
 * many trailing screens as it sent commands, so each index is the state after one command. Panels
 * are then read by name, as joined labels or as whole document text, and compared exactly, by
 * regular expression or by their order in the output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static RALVALOR.Tests.Play;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The heads-up display of a run, from the game's start: the resources, control, time and speed bars, the
    /// notifications, map modes, tutorial, disaster panel, event windows and the tooltip.
    /// </summary>
    public class HudTests
    {
        /// <summary>
        /// Drops the "SPEED " prefix from the speed bar's labels, leaving texts such as "PAUSED" or
        /// "2X" that the speed and event tests compare.
        /// </summary>
        private static string Speed(string screen) => Labels(screen, "speedControlBar").Replace("SPEED ", "");

        [Fact]
        public void TheResourcesBarShowsTheAmountsOfTheQuadrantInViewTheirProductionAndThePopulationWithTheResourcesOfOtherNames()
        {
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("cheatsEnabled", "true")));

            string output = game.Run(Then(NewRun, "point wood", "hold W 300", "key LeftControl+M", "click previous-quadrant-button",
                "frames 200", "key LeftControl+Alpha0", "frames 300"));

            // Seven commands follow NewRun, so the last seven screens line up with them.
            // screens[1] follows holding W and shows North, screens[4] follows the wait after
            // going back to the previous quadrant and shows Center again, and screens[6] follows
            // Ctrl+0 and its wait.
            string[] screens = Screens(output)[^7..];
            // Only the first amount is left open by \d+; every other amount and the quadrant name
            // must match exactly.
            Assert.Matches(@"^\d+ 150 30 20 0 0 0 0 0 0 0 6 0 6 Center$", Labels(screens[0], "resourcesBar"));
            Assert.Matches(@"^Wood /  / Production / 0.0 Last day /  / Losses / Fire: -\d+ \(-1 / 1h\)$", Labels(screens[0], "tooltip"));
            Assert.Equal("0 0 0 20 0 0 0 0 0 0 0 6 0 0 North", Labels(screens[1], "resourcesBar"));
            Assert.Matches(@"^\d+ 150 30 20 0 0 0 0 0 0 0 6 0 6 Center$", Labels(screens[4], "resourcesBar"));
            // After Ctrl+0 the first amount must lie between 140 and 159, and three other amounts
            // must differ from the earlier Center bar.
            Assert.Matches("^1[45]\\d 300 131 20 0 50 0 0 0 0 0 6 0 6 Center$", Labels(screens[6], "resourcesBar"));
        }

        [Fact]
        public void TheControlBarShowsTheTimeOfDaySwitchesTheHornAndTheFireAndEachOfItsButtonsOpensAndClosesItsWindow()
        {
            string[] buttons = { "tribe", "agents", "cohesion", "philosophies", "faith", "building", "building-upgrades" };
            string[] windows = { "tribeWindow", "agentsWindow", "cohesionWindow", "philosophies", "spiritualUpgrades", "buildingWindow", "buildingUpgradesWindow" };

            // buttons and windows are parallel arrays, and each button is clicked twice in a row:
            // the first click should open the window at the same index and the second should close
            // it.
            string output = new GameProcess().Run(Then(NewRun, new[] { "point clock", "click night-horn-button", "click global-fire-control-button" }
                .Concat(buttons.SelectMany(button => new[] { $"click {button}", $"click {button}" })).ToArray()));

            // Seventeen screens: three for pointing at the clock and the two toggles, then two for
            // each of the seven buttons.
            string[] screens = Screens(output)[^17..];
            Assert.Equal("Night / Darkness: only the fire gives light, and the tribe fears the shadows.", Labels(screens[0], "tooltip"));
            Assert.StartsWith("1 2 3 4 5", Labels(screens[0], "mainControlBar"));
            Assert.Contains("#global-fire-control-button (active)", screens[0]);
            Assert.Contains("#night-horn-button (active)", screens[1]);
            Assert.DoesNotContain("#global-fire-control-button (active)", screens[2]);
            for (int i = 0; i < buttons.Length; i++)
            {
                // Button i gets its first click at screen 3 + 2i and its second at 4 + 2i. For
                // cohesion, i = 2, the window must appear in screens[7] and be gone in screens[8].
                Assert.Contains(windows[i], Documents(screens[3 + 2 * i]));
                Assert.DoesNotContain(windows[i], Documents(screens[4 + 2 * i]));
            }
        }

        [Fact]
        public void TheTimeBarCountsTheDaysAndHoursAndItsActOpensAndClosesTheActsWindow()
        {
            GameProcess game = WithSave(new GameProcess(), AtRound(475));

            // The pattern needs DAYS, a line break, indentation and then 2 alone on its line, so a
            // day such as 12 or 20 does not end the run.
            string output = game.RunUntil(printed => Regex.IsMatch(printed, @"DAYS\n\s+2\n"),
                Then(Continue, "click current-act", "click current-act", "key Space"));

            string[] screens = Screens(output);
            Assert.Equal("DAYS 1 HOURS 23 Arrival: The tribe arrives", Labels(screens[4], "timeBar"));
            Assert.StartsWith("Arrival: The tribe arrives", Labels(screens[5], "currentAct"));
            Assert.Equal("", Document(screens[6], "currentAct"));
            Assert.Matches(@"^DAYS 2 HOURS \d+ Arrival: The tribe arrives$", Labels(screens[^1], "timeBar"));
        }

        [Fact]
        public void TheSpeedBarsButtonsPauseAndPlayAndSetTheSpeed()
        {
            string output = new GameProcess().Run(Then(NewRun, "click pause-button", "click play-button", "click speed-2-button",
                "click speed-3-button"));

            string[] screens = Screens(output)[^4..];
            Assert.Equal(new[] { "PAUSED", "1X", "2X", "3X" }, screens.Select(Speed));
            Assert.Contains("[] #speed-3-button (active)", screens[3]);
        }

        [Fact]
        public void NotificationsTellWhatHappenedAndAClickOnOneDoesWhatItOffers()
        {
            GameProcess game = WithSave(new GameProcess(), AtRound(1435));

            // The last array runs once the notification has been printed, so screens[^3] is read
            // before the click on it and screens[^1] after the click and ten frames.
            string output = game.RunUntil(printed => printed.Contains("Locust hives have appeared."), Then(Continue, "key Space"),
                new[] { "click Locust hives", "frames 10" });

            string[] screens = Screens(output);
            Assert.Equal("Disaster A disaster has struck the tribe. Locust hives Locust hives have appeared.", Labels(screens[^3], "notifications"));
            Assert.DoesNotContain("selectedLocustHive", Documents(screens[^3]));
            Assert.Contains("selectedLocustHive", Documents(screens[^1]));
        }

        [Fact]
        public void TheMapModesPanelOpensAndEachModeIsToggledByItsButtonOrItsKey()
        {
            string output = new GameProcess().Run(Then(NewRun, "click map-modes-toggler-button", "point map-mode-fire-coverage",
                "click map-mode-fire-coverage", "key X", "click map-modes-toggler-button"));

            // screens[1] follows pointing at the fire coverage mode, screens[2] the click that
            // turns it on, and screens[3] the X key that turns it off again.
            string[] screens = Screens(output)[^5..];
            Assert.Equal("Fire coverage", Labels(screens[1], "tooltip"));
            Assert.Contains("[] #map-mode-fire-coverage (active)", screens[2]);
            Assert.DoesNotContain("(active)", Document(screens[3], "mapModes"));
            // The sound of opening the panel must be printed before the sound of closing it with
            // the last click.
            Assert.True(output.IndexOf("~ UI_Mainmenu_On PlaySound") < output.IndexOf("~ UI_Mainmenu_Off PlaySound"));
        }

        [Fact]
        public void TheTutorialGoesOnWithContinueEndsWithFinishOnceConfirmedAndAContinuedRunShowsItsStepOnce()
        {
            string output = new GameProcess().Run(Then(NewRun, "click continue-button", "frames 30", "click finish-button",
                "click confirm-button"));

            string[] screens = Screens(output)[^5..];
            // The tutorial document is compared with each line trimmed and the lines joined by
            // single spaces, so indentation and line breaks do not count.
            Assert.Equal("Welcome. Keep the fire burning and the tribe alive. [Continue] #continue-button [] #finish-button",
                string.Join(" ", Document(screens[0], "tutorial").Split('\n').Select(line => line.Trim())));
            Assert.Equal("Build a tent so the tribe can sleep. Build Tent: 0/2", Labels(screens[2], "tutorial"));
            Assert.Contains("[Finish] #continue-button", screens[2]);
            Assert.Contains("End the tutorial?", Document(screens[3], "confirmationDialog"));
            Assert.DoesNotContain("tutorial", Documents(screens[4]));

            // A second, fresh process continues a save at tutorialIndex 0 and tutorialStepIndex 1.
            // It must show the tent step, the one after the welcome.
            output = WithSave(new GameProcess(), "{\"tick\":{\"round\":3},\"run\":{\"tutorialIndex\":0,\"tutorialStepIndex\":1}}").Run(Continue);

            // Keeping only the names equal to tutorial and comparing the result with a one-element
            // array checks that the tutorial document is drawn exactly once.
            Assert.Equal(new[] { "tutorial" }, Documents(GameProcess.LastScreen(output)).Where(document => document == "tutorial"));
            Assert.StartsWith("Build a tent", Labels(GameProcess.LastScreen(output), "tutorial"));
        }

        [Fact]
        public void EachDisasterShowsItsPanelWhileItRuns()
        {
            // Each pair gives the round of a save and the start of the panel text expected for the
            // disaster running at that point.
            foreach ((int round, string panel) in new[]
                     {
                         (1435, "Hives spawn Next wave"), (2875, "Flood Water rises in"), (4315, "Plague 0 0 Infection"),
                         (5755, "Eclipse 0 0"), (7195, "Cataclysm")
                     })
            {
                GameProcess game = WithSave(new GameProcess(), AtRound(round));

                // The run stops when a disasterPanel document is first printed, and the last
                // screen is read for its labels.
                string output = game.RunUntil(printed => printed.Contains("== disasterPanel"), Then(Continue, "key Space"));

                Assert.StartsWith(panel, Labels(GameProcess.LastScreen(output), "disasterPanel"));
            }
        }

        [Fact]
        public void EventWindowsOfEachSizeShowTheirEventAndTheChosenOptionIsAppliedAndClosesThem()
        {
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("cheatsEnabled", "true")));
            // show builds five commands: wait 60 frames, press Y twice, set the event in the
            // dropdown and click the show button.
            string[] show(string evt) => new[] { "frames 60", "key Y", "key Y", $"set show-event-dropdown-field {evt}", "click show-event-button" };

            string output = game.Run(Then(NewRun, show("visitors").Concat(new[] { "click Share our food", "click Welcome" })
                .Concat(show("lostInTheForest")).Append("click Bring back wood").ToArray()));

            // There are thirteen commands: five for visitors, two choices, five for the lost event
            // and one choice. The last nine begin at the visitors show click, so screens[1] and
            // [2] follow the two choices, and screens[7] and [8] are the full-screen event and its
            // choice.
            string[] screens = Screens(output)[^9..];
            Assert.Equal("Visitors Strangers come to the fire and ask for food.", Labels(screens[0], "eventWindowMedium"));
            Assert.Equal("PAUSED", Speed(screens[0]));
            Assert.Equal("The visitors stay The strangers thank the tribe with wood.", Labels(screens[1], "eventWindowSmall"));
            Assert.Equal("", Document(screens[1], "eventWindowMedium"));
            Assert.StartsWith("114 140", Labels(screens[2], "resourcesBar"));
            Assert.Equal("", Document(screens[2], "eventWindowSmall"));
            Assert.Equal("Lost in the forest A member lost the way in the forest and came back with something. The trees whisper to those who listen.",
                Labels(screens[7], "eventWindowFullScreen"));
            Assert.Contains("[Search for a relic]", screens[7]);
            Assert.StartsWith("124 140", Labels(screens[8], "resourcesBar"));
            Assert.Equal("", Document(screens[8], "eventWindowFullScreen"));
        }

        [Fact]
        public void TheTooltipShowsWhatTheElementUnderTheMouseTellsAndGoesWhenTheMouseLeaves()
        {
            string output = new GameProcess().Run(Then(NewRun, "point tribe", "point next-quadrant-button", "point"));

            string[] screens = Screens(output)[^3..];
            Assert.Equal("Tribe (T)", Labels(screens[0], "tooltip"));
            Assert.Equal("tooltip", Documents(screens[0])[^1]);
            Assert.Equal("Next quadrant (E)", Labels(screens[1], "tooltip"));
            Assert.Equal("", Labels(screens[2], "tooltip"));
        }

        [Fact]
        public void TheHeadsUpDisplayIsDrawnOverThePanelsPlacedBehindIt()
        {
            string screen = GameProcess.LastScreen(new GameProcess().Run(NewRun));

            Assert.Equal(new[] { "notifications", "tooltip", "tutorial", "mapModes", "mainControlBar", "resourcesBar", "speedControlBar", "timeBar" },
                Documents(screen));
        }
    }
}
