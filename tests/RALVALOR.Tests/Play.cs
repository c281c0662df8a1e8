using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The commands that bring a game to its main menu or into a new run, and what to read from its screens.
    /// </summary>
    public static class Play
    {
        /// <summary>
        /// Waits 600 frames for the game to start, confirms the first prompt, then waits for the
        /// main menu.
        /// </summary>
        public static readonly string[] ToMainMenu = { "frames 600", "click confirm-button", "frames 120" };

        /// <summary>
        /// Skips the intro and takes the first starting option.
        /// </summary>
        public static readonly string[] NewRun =
            Then(ToMainMenu, "click start-game", "frames 60", "click skip-button", "click option-1", "frames 60");

        public static readonly string[] Continue = Then(ToMainMenu, "click continue-game", "frames 60");

        /// <summary>
        /// The start's commands run first, then the given ones.
        /// </summary>
        public static string[] Then(string[] start, params string[] commands) => start.Concat(commands).ToArray();

        /// <summary>
        /// The screens the game printed, one a command; each ends with what was heard during the next command.
        /// </summary>
        public static string[] Screens(string output) => output.Split("-- frame ").Skip(1).ToArray();

        /// <summary>
        /// What a shown document holds on a screen ("" when it is not shown).
        /// </summary>
        public static string Document(string screen, string name) =>
            Regex.Match(screen, $@"\n== {name}(?:\n(.*?))??(?=\n==|\n~|$)", RegexOptions.Singleline).Groups[1].Value;

        /// <summary>
        /// The shown documents of a screen, back to front.
        /// </summary>
        public static string[] Documents(string screen) =>
            Regex.Matches(screen, @"^== (\w+)", RegexOptions.Multiline).Select(match => match.Groups[1].Value)
                .Where(name => name != "world").ToArray();

        /// <summary>
        /// The texts a document shows but its buttons', one after the other.
        /// </summary>
        public static string Labels(string screen, string name) =>
            string.Join(" ", Document(screen, name).Split('\n').Select(line => line.Trim()).Where(line => line != "" && !line.StartsWith('[')));

        /// <summary>
        /// A game that continues from a save game of a run with so much game data.
        /// </summary>
        public static GameProcess WithSave(GameProcess game, string gameData)
        {
            // The game data is inserted as it is, so it must already be JSON.
            File.WriteAllText(Path.Combine(game.DataFolder, "savegame.json"), $"{{\"version\":\"0.9.0\",\"gameData\":{gameData}}}");
            return game;
        }

        public static string AtRound(int round) => $"{{\"tick\":{{\"round\":{round},\"speedLevel\":3}}}}";
    }
}
