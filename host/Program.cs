using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Host
{
    /// <summary>
    /// The start: runs the game and reads commands, one a line, from the standard input:
    /// frames N | click NAME [N] | key KEYCODE[+KEYCODE...] | hold KEYCODE N | wheel NOTCHES | move X Y | mouse BUTTON |
    /// point [NAME [N]] | set NAME VALUE | screen | quit. An element is named by its name, else by the text it shows;
    /// N picks the N-th of that name.
    /// After each command it prints what was heard and the screen.
    /// Options: --data FOLDER (where the player prefs and save game go), --assets FOLDER.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string assets = Path.Combine(AppContext.BaseDirectory, "assets");
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RALVALOR");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data":
                        data = args[i + 1];
                        break;
                    case "--assets":
                        assets = args[i + 1];
                        break;
                }
            }

            var game = new GameHost(assets, data);
            game.Frames(1);
            string line;
            while (!game.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }

                string element = line.Trim()[words[0].Length..].Trim();
                int index = 1;
                int lastSpace = element.LastIndexOf(' ');
                if (lastSpace > 0 && int.TryParse(element[(lastSpace + 1)..], out int n))
                {
                    (element, index) = (element[..lastSpace], n);
                }

                try
                {
                    switch (words[0])
                    {
                        case "frames":
                            game.Frames(int.Parse(words[1]));
                            break;
                        case "click":
                            game.Click(element, index);
                            break;
                        case "key":
                            game.Press(words[1].Split('+').Select(key => Enum.Parse<KeyCode>(key, true)).ToArray());
                            break;
                        case "hold":
                            game.Hold(Enum.Parse<KeyCode>(words[1], true), int.Parse(words[2]));
                            break;
                        case "wheel":
                            game.Wheel(int.Parse(words[1]));
                            break;
                        case "move":
                            game.MoveMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                            break;
                        case "mouse":
                            game.PressMouse(int.Parse(words[1]));
                            break;
                        case "point":
                            game.Point(element, index);
                            break;
                        case "set":
                            game.Set(words[1], words.Length > 2 ? words[2] : "");
                            break;
                        case "screen":
                            break;
                        case "quit":
                            Application.Quit();
                            return 0;
                        default:
                            Console.WriteLine($"? unknown command '{words[0]}'");
                            continue;
                    }
                }
                catch (Exception exception) when (exception is ArgumentException or FormatException or IndexOutOfRangeException)
                {
                    Console.WriteLine($"? {exception.Message}");
                    continue;
                }

                Console.Write(game.Heard());
                string cursor = Cursor.currentTexture == null ? "system" : Cursor.currentTexture.name;
                Console.WriteLine($"-- frame {Time.frameCount}, cursor {cursor}{(Cursor.visible ? "" : " (hidden)")}");
                Console.Write(game.Screen());
            }

            Application.Quit();
            return 0;
        }
    }
}
