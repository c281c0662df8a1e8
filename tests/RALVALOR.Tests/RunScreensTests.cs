/*
 * Runs the built game through GameProcess with scripted commands and checks the printed screens,
 * the sound events and the log from a run's first and last screens. Each test joins Play's command
 * lists with its own commands and splits the output into one screen per command. It reads
 * documents, labels and buttons from those screens with Play's regular expressions. Screens are
 * picked by counting back from the end, so the fixed lead-in of ToMainMenu or NewRun need not be
 * counted. Two tests first write settings into a copy of the assets, which changes the links and
 * the build type.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static RALVALOR.Tests.Play;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The screens of a run, from the game's start: the intro cut scene, the starting choice, the loading screen, the
    /// in-game menu and the end of the run.
    /// </summary>
    public class RunScreensTests
    {
        [Fact]
        public void TheIntroShowsItsSubtitlesInTimeTheMouseBringsBackTheCursorAndSkipEndsIt()
        {
            // The last four commands give the four screens checked. After 60 frames only the skip
            // button shows. After 240 frames a subtitle shows and the cursor is hidden. The mouse
            // move brings the cursor back, and the skip ends the cut scene.
            string output = new GameProcess().Run(Then(ToMainMenu, "click start-game", "frames 60", "frames 240", "move 100 100",
                "click skip-button"));

            string[] screens = Screens(output)[^4..];
            Assert.Equal("[Skip] #skip-button", Document(screens[0], "introCutScene").Trim());
            Assert.StartsWith("Driven from their home, the tribe set out into the dark.", Document(screens[1], "introCutScene").Trim());
            Assert.Contains("cursor system (hidden)", screens[1]);
            Assert.DoesNotContain("(hidden)", screens[2]);
            // A screen ends with what was heard during the next command, so the sound from the
            // skip click appears at the end of the move's screen.
            Assert.Contains("~ BuildingPlaced PlaySound", screens[2]);
            Assert.Equal("", Document(screens[3], "introCutScene"));
            Assert.Contains("Who leads the tribe?", screens[3]);
        }

        [Fact]
        public void TheStartingChoiceTellsTheEffectsOfItsOptionsAndTheChosenOneIsAppliedAndClosesIt()
        {
            string output = new GameProcess().Run(Then(ToMainMenu, "click start-game", "frames 60", "click skip-button",
                "point perk-icon", "click option-1", "frames 60"));

            // These three screens follow pointing at the perk icon, choosing option 1 and waiting
            // 60 frames.
            string[] screens = Screens(output)[^3..];
            string choice = Document(screens[0], "startingChoiceWindow");
            Assert.Contains("#option-2", choice);
            Assert.DoesNotContain("#option-3", choice);
            Assert.Equal("Hunters /  / Perk: Brawling /  / +50 Food", Labels(screens[0], "tooltip"));
            Assert.Equal("", Document(screens[2], "startingChoiceWindow"));
            // The first amount may vary. The next three must be 150, 30 and 20 once the chosen
            // option is applied.
            Assert.Matches(@"^\d+ 150 30 20 ", Labels(screens[2], "resourcesBar"));
        }

        [Fact]
        public void TheLoadingScreenShowsWhileTheSaveIsLoaded()
        {
            // A save at round 475 gives Continue a run to load.
            GameProcess game = WithSave(new GameProcess(), AtRound(475));

            // Stepping one frame per command gives each frame its own screen, so the loading
            // screen is caught while the save loads. 120 frames are waited.
            string output = game.Run(Then(ToMainMenu, Enumerable.Repeat("frames 1", 120).Prepend("click continue-game").ToArray()));

            // Takes the first screen that shows the loading screen's document. First throws if no
            // screen does.
            string loading = Screens(output).First(screen => Document(screen, "loadingScreen") != "");
            Assert.Equal("Loading", Labels(loading, "loadingScreen"));
            Assert.Equal("PAUSED", Labels(loading, "speedControlBar"));
            Assert.Equal("", Document(Screens(output)[^1], "loadingScreen"));
            Assert.Matches(@"\[AsyncLoadingService\] Loading done in \d+ms in \d+ Frames", game.Log);
        }

        [Fact]
        public void TheInGameMenuPausesOpensDiscordAndTheStoreAndSavesAndQuitsToTheMainMenuOnceConfirmed()
        {
            // A settings override supplies the link that the in-game menu's button opens, so the
            // log can show it being opened.
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("discordLink", "\"https://discord.example\"")));

            // RunUntil stops once the last printed screen shows the main menu, instead of after a
            // fixed number of frames.
            string output = game.RunUntil(printed => Document(GameProcess.LastScreen(printed), "mainMenu") != "", Then(NewRun,
                "key Escape", "click discord-button", "click steam-full-version-button", "click save-and-quit-button", "click confirm-button"));

            // Skipping NewRun's eight screens leaves one screen per menu command: Escape, the two
            // link buttons, save-and-quit and confirm. The appended final screen makes six.
            string[] screens = Screens(output)[NewRun.Length..].Append(GameProcess.LastScreen(output)).ToArray();
            Assert.Equal("PAUSED", Labels(screens[0], "speedControlBar"));
            Assert.Equal("[] #close-button\n    [SAVE AND QUIT] #save-and-quit-button\n    [END RUN] #end-run-button\n"
                         + "    [DISCORD] #discord-button\n    [GET THE FULL VERSION] #steam-full-version-button\n    v0.9.0 Demo (build 1)",
                Document(screens[0], "gamePreferences").Trim());
            Assert.Contains("Application.OpenURL: https://discord.example", game.Log);
            Assert.Contains("No distribution platform: there is no store overlay", game.Log);
            Assert.Contains("Save the run and go back to the main menu?", Document(screens[3], "confirmationDialog"));
            Assert.Equal("Saving...", Labels(screens[4], "saveGameOverlay"));
            // Documents leaves out the world, so the main menu must be the only document on the
            // final screen.
            Assert.Equal(new[] { "mainMenu" }, Documents(screens[5]));
            Assert.True(File.Exists(Path.Combine(game.DataFolder, "savegame.json")));
        }

        [Fact]
        public void TheEndOfTheRunShowsTheDisclaimerThenTheResultWhoseButtonsStartAnewOrGoToTheMainMenu()
        {
            // A playtest build with a survey link. Its result shows the disclaimer and the survey
            // button and leaves out the full-version offers.
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("type", "\"Playtest\""),
                ("feedbackSurveyLink", "\"https://survey.example\"")));
            string[] endRun = { "key Escape", "click end-run-button", "click confirm-button" };

            // Ends a new run and opens the survey. It then restarts, picks option 2, ends that run
            // too and goes to the main menu.
            string output = game.Run(Then(NewRun, endRun.Concat(new[] { "click feedback-survey-button", "click restart-button",
                "frames 120", "click skip-button", "click option-2", "frames 60" }).Concat(endRun).Concat(new[] { "click main-menu-button",
                "frames 120" }).ToArray()));

            // Indices count back from the final screen. ^13 and ^12 are the first ending's
            // disclaimer and result, ^9 is the restarted run's intro and ^3 is the second result.
            string[] screens = Screens(output);
            Assert.Equal("The end of the playtest Thank you for playtesting. Tell us how the run went in the feedback survey.",
                Labels(screens[^13], "resultWindowDisclaimer"));
            string result = Document(screens[^12], "resultWindow");
            Assert.Matches(@"Abandoned\n\s+The run was ended.\n\s+Score:\n\s+12\n\s+Days survived:\n\s+0\n\s+Members in all:\n\s+6\n", result);
            Assert.Contains("[FEEDBACK SURVEY] #feedback-survey-button", result);
            Assert.DoesNotContain("FULL VERSION", result + Document(screens[^12], "gamePreferences"));
            Assert.Contains("Application.OpenURL: https://survey.example", game.Log);
            Assert.Contains("== introCutScene", screens[^9]);
            Assert.Contains("Abandoned", Document(screens[^3], "resultWindow"));
            Assert.Equal(new[] { "mainMenu" }, Documents(screens[^1]));
        }
    }
}
