/*
 * Starts the game process from the beginning, plays the intro and checks what it prints: the order
 * of logo sounds, music and scene switches, the cursor at each frame, the disclaimer or main menu
 * screen, the Steam setup log and the settings kept between two runs. Order is checked by
 * comparing the IndexOf positions of marked lines in the output. The build type and the
 * distribution platform are changed through the assets folder the process gets.
 */
using System.IO;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The jobs of the project context and the intro scene, run from the game's start.
    /// </summary>
    public class IntroAndProjectTests
    {
        /// <summary>
        /// Six hundred frames are treated as the whole intro. Tests that need the main menu add a
        /// confirm click and 120 frames.
        /// </summary>
        private const string IntroPlayed = "frames 600";

        [Fact]
        public void IntroShowsBothLogosWithTheirSoundsThenTheDisclaimerOfADemo()
        {
            string output = new GameProcess().Run(IntroPlayed);

            Assert.True(output.IndexOf("~ Intro_NorriZoLogo PlaySound") < output.IndexOf("~ Intro_RalvalinLogo PlaySound"));
            string screen = GameProcess.LastScreen(output);
            Assert.Contains("Thank you for playing the demo", screen);
            Assert.Contains("[CONFIRM] #confirm-button", screen);
        }

        [Fact]
        public void AReleaseGoesFromTheIntroStraightToTheMainMenu()
        {
            // A Release type in the settings skips the disclaimer, so the same wait reaches the
            // start game button without a confirm click.
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("type", "\"Release\"")));

            string screen = GameProcess.LastScreen(game.Run(IntroPlayed, "frames 120"));

            Assert.DoesNotContain("#confirm-button", screen);
            Assert.Contains("[START GAME] #start-game", screen);
        }

        [Fact]
        public void ConfirmingTheDisclaimerLoadsTheMainMenuBehindTheLoadingOverlay()
        {
            string output = new GameProcess().Run(IntroPlayed, "click confirm-button", "frames 120");

            int confirmed = output.IndexOf("~ ClickContinueGeneral PlaySound");
            // Searching from the confirm sound's position requires the scene transition to be
            // printed after the click, and the loading text is looked for only in that later part.
            Assert.True(output.IndexOf("== sceneTransition", confirmed) > confirmed);
            Assert.Contains("Loading...", output[confirmed..]);
            Assert.Contains("~ GlobalParameter SetGlobalSwitch currentScene=MainMenu", output);
            string screen = GameProcess.LastScreen(output);
            Assert.DoesNotContain("== sceneTransition", screen);
            Assert.DoesNotContain("== disclaimer", screen);
            Assert.Contains("== mainMenu", screen);
        }

        [Fact]
        public void EachSceneIsEnteredWithItsMusicAndTheSceneSwitch()
        {
            string output = new GameProcess().Run(IntroPlayed, "click confirm-button", "frames 120");

            Assert.Contains("~ GlobalParameter SetGlobalSwitch currentScene=Intro", output);
            Assert.True(output.IndexOf("~ MUS_Intro_Enter PlaySound") < output.IndexOf("~ MUS_Intro_Exit PlaySound"));
            Assert.True(output.IndexOf("~ MUS_Intro_Exit PlaySound") < output.IndexOf("~ MUS_MainMenu_Enter PlaySound"));
        }

        [Fact]
        public void TheCursorIsHiddenDuringTheIntroAndShowsTheClickEffect()
        {
            string output = new GameProcess().Run("frames 5", "mouse 0", "frames 1", IntroPlayed);

            // Around the mouse press the cursor goes from the system one to the pressed texture
            // and back to the default, and it stays hidden throughout.
            Assert.Contains("-- frame 6, cursor system (hidden)", output);
            Assert.Contains("-- frame 7, cursor mouseDownCursorTextured (hidden)", output);
            Assert.Contains("-- frame 8, cursor defaultCursorTextured (hidden)", output);
            // The line must end right after the cursor name, so after the intro the default cursor
            // shows without the hidden mark.
            Assert.Contains("cursor defaultCursorTextured\n", GameProcess.LastScreen(output));
        }

        [Fact]
        public void OnSteamTheGameStartsWithoutSteamFeaturesWhenSteamDoesNotRun()
        {
            var game = new GameProcess(assetsFolder: GameProcess.AssetsWithSettings(("distributionPlatform", "\"Steam\"")));

            string screen = GameProcess.LastScreen(game.Run(IntroPlayed));

            Assert.Contains("Steam API could not be initialized", game.Log);
            Assert.Contains("Setting up distribution platform 'Steam'", game.Log);
            Assert.Contains("#confirm-button", screen);
        }

        [Fact]
        public void TheLocalizedTextsOfTheChosenLanguageAreKeptAcrossARestart()
        {
            var game = new GameProcess();
            // Both runs use the same process object and so the same data folder. The language
            // chosen in the first run must be back in the second, with the player prefs file on
            // disk.
            game.Run(IntroPlayed, "click confirm-button", "frames 120", "click settings", "set language Deutsch");

            string screen = GameProcess.LastScreen(game.Run(IntroPlayed, "click confirm-button", "frames 120", "click settings"));

            Assert.Contains("Language: <Deutsch> #language", screen);
            Assert.Contains("Master volume: 100 #master-volume", screen);
            Assert.True(File.Exists(Path.Combine(game.DataFolder, "PlayerPrefs.json")));
        }
    }
}
