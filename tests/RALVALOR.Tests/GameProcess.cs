using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;

namespace RALVALOR.Tests
{
    /// <summary>
    /// Starts the game through the host, as a player does, types commands and returns what it printed.
    /// Each game gets its own data folder (player prefs, save game) unless one is handed in.
    /// </summary>
    public sealed class GameProcess
    {
        /// <summary>
        /// The host is run through "dotnet" from the test output folder, so it must be built and
        /// copied next to the tests.
        /// </summary>
        private static readonly string HostDll = Path.Combine(AppContext.BaseDirectory, "RALVALOR.Host.dll");

        public GameProcess(string dataFolder = null, string assetsFolder = null)
        {
            // A fresh temporary folder per game keeps player prefs and saves from leaking between
            // tests. Handing in the same folder lets a later game read what an earlier one wrote.
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("ralvalor-data-").FullName;
            AssetsFolder = assetsFolder ?? Path.Combine(AppContext.BaseDirectory, "assets");
        }

        public string DataFolder { get; }

        public string AssetsFolder { get; }

        /// <summary>
        /// A copy of the game's assets with some settings changed, for a build of another kind.
        /// </summary>
        public static string AssetsWithSettings(params (string Name, string Value)[] settings)
        {
            string folder = Directory.CreateTempSubdirectory("ralvalor-assets-").FullName;
            string source = Path.Combine(AppContext.BaseDirectory, "assets");
            foreach (string file in Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(folder, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                File.Copy(file, target);
            }

            string settingsFile = Path.Combine(folder, "GameSettings.json");
            string json = File.ReadAllText(settingsFile);
            foreach ((string name, string value) in settings)
            {
                // This replaces everything after `"name": ` up to the next comma or line end. The
                // value goes into the JSON as it stands, so a string value needs its own quotes
                // (`"\"Release\""`). A name that is not in the file leaves the file unchanged.
                json = Regex.Replace(json, $"\"{name}\": [^,\\n]+", $"\"{name}\": {value}");
            }

            File.WriteAllText(settingsFile, json);
            return folder;
        }

        /// <summary>
        /// Runs the game with the commands, one a line, and returns all it printed.
        /// </summary>
        public string Run(params string[] commands)
        {
            using Process process = Start();
            // The error stream is drained in the background before input is written and output is
            // read. Otherwise a full error pipe could block the game while this side waits on its
            // output.
            var errors = process.StandardError.ReadToEndAsync();
            // "quit" is appended so the game ends by itself. Closing input below also marks the
            // end of the commands.
            process.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
            process.StandardInput.Close();
            // This returns only once the game closes its output, so the wait below normally finds
            // it already ended. The 120-second limit only matters if the game keeps running after
            // that.
            string output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(120_000))
            {
                process.Kill();
                throw new TimeoutException("The game did not end");
            }

            Log = errors.Result;
            return output;
        }

        /// <summary>
        /// Runs the game with the commands, then on, a thousand frames at a time, until what it printed is done (or a
        /// hundred thousand frames have passed): for what waits on the world's ticks, whose pace in frames depends on
        /// the machine.
        /// </summary>
        public string RunUntil(Func<string, bool> done, params string[] commands)
        {
            return RunUntil(done, commands, Array.Empty<string>());
        }

        /// <summary>
        /// As above, then types the further commands once what it printed is done.
        /// </summary>
        public string RunUntil(Func<string, bool> done, string[] commands, string[] then)
        {
            using Process process = Start();
            var output = new StringBuilder();
            int screens = 0;
            // Each line starting with "-- frame " counts as one printed screen. The count lets the
            // loop below wait for a command's screen before typing the next one.
            process.OutputDataReceived += (_, line) =>
            {
                lock (output)
                {
                    output.AppendLine(line.Data);
                    screens += line.Data?.StartsWith("-- frame ") == true ? 1 : 0;
                }
            };
            var errors = process.StandardError.ReadToEndAsync();
            process.BeginOutputReadLine();
            var watch = Stopwatch.StartNew();
            // Polls every 10 ms for at most 120 seconds. After that the loop gives up without an
            // error and the game is told to quit.
            for (int sent = 0, chunks = 0; watch.Elapsed.TotalSeconds < 120; Thread.Sleep(10))
            {
                lock (output)
                {
                    // Fewer screens than commands sent means the last command has not been
                    // answered yet, so nothing more is typed.
                    if (screens < sent)
                    {
                        continue;
                    }

                    // `done` is checked only once every command is sent. `chunks` counts only when
                    // `done` fails, so at most 100 chunks of "frames 1000" (100,000 frames) are
                    // sent before stopping.
                    if (sent >= commands.Length && (done(output.ToString()) || chunks++ == 100))
                    {
                        break;
                    }
                }

                process.StandardInput.WriteLine(sent < commands.Length ? commands[sent] : "frames 1000");
                sent++;
            }

            // These are typed at once, without waiting for their screens.
            foreach (string command in then)
            {
                process.StandardInput.WriteLine(command);
            }

            process.StandardInput.WriteLine("quit");
            process.WaitForExit();
            Log = errors.Result;
            return output.ToString();
        }

        private Process Start()
        {
            // The arguments are passed as a list, so folder paths with spaces need no quoting.
            var start = new ProcessStartInfo("dotnet", new[] { HostDll, "--data", DataFolder, "--assets", AssetsFolder })
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            return Process.Start(start)!;
        }

        /// <summary>
        /// What the game logged on its error stream during the last run.
        /// </summary>
        public string Log { get; private set; } = "";

        /// <summary>
        /// The last screen in a printout.
        /// </summary>
        public static string LastScreen(string output)
        {
            // Ordinal search on the frame marker; a printout without a screen gives "".
            int index = output.LastIndexOf("-- frame ", StringComparison.Ordinal);
            return index < 0 ? "" : output[index..];
        }
    }
}
