using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Fabric;
using RALVALOR.Game.Localization;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

namespace RALVALOR.Host
{
    /// <summary>
    /// Starts the game as Unity does and takes typed input: click an element by name, press a key, set a field,
    /// run frames; tells what is on the screen and what was heard.
    /// </summary>
    public class GameHost
    {
        private int _heardEvents;

        public GameHost(string assetsFolder, string dataFolder)
        {
            // Unity runs in its project's folder, where the paths the game reads from (its style sheets) start.
            assetsFolder = Path.GetFullPath(assetsFolder);
            dataFolder = Path.GetFullPath(dataFolder);
            Directory.SetCurrentDirectory(assetsFolder);
            PlayerLoop.Initialize();
            Application.SetPersistentDataPath(dataFolder);
            Application.SetStreamingAssetsPath(assetsFolder);
            var assets = new Assets(assetsFolder);
            LocalizationSettings.SetTablesFolder(assets.PathOf("localization"));
            LocalizationSettings.StartupLocaleSelectors.Add(new DistributionPlatformLocaleSelector());
            Input.SetMousePosition(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f));
            new Scenes(assets).Register();
            SceneManager.LoadScene("Intro");
        }

        public bool QuitRequested => PlayerLoop.QuitRequested;

        public void Frames(int count)
        {
            for (int i = 0; i < count && !PlayerLoop.QuitRequested; i++)
            {
                PlayerLoop.RunFrame();
            }
        }

        /// <summary>
        /// Presses the keys together: down for the next frame (which runs) and up the frame after.
        /// </summary>
        public void Press(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys)
            {
                Input.QueueKeyDown(key);
            }

            Frames(2);
        }

        /// <summary>
        /// Holds a key down for that many frames, then lets it go.
        /// </summary>
        public void Hold(KeyCode key, int frames)
        {
            Input.QueueKeyHold(key, frames);
            Frames(frames + 1);
        }

        /// <summary>
        /// Turns the mouse wheel by that many notches, one a frame: positive away from the player (in), negative
        /// towards (out).
        /// </summary>
        public void Wheel(int notches)
        {
            for (int i = 0; i < Math.Abs(notches); i++)
            {
                Input.QueueScroll(Math.Sign(notches) * 0.1f);
                Frames(1);
            }

            Frames(1);
        }

        /// <summary>
        /// Moves the mouse to a point of the screen (pixels from the bottom left; it starts in the middle), off the
        /// element it was over.
        /// </summary>
        public void MoveMouse(float x, float y)
        {
            ClickSimulator.Point(null);
            Input.SetMousePosition(new Vector3(x, y));
            Frames(1);
        }

        /// <summary>
        /// Presses a mouse button over nothing: it is down for the next frame (which runs) and up the frame after.
        /// </summary>
        public void PressMouse(int button)
        {
            Input.QueueMouseButtonDown(button);
            Frames(1);
        }

        /// <summary>
        /// Clicks the shown element of that name (the index-th of them, from 1); without one, the thing of that name
        /// in the world (see <see cref="WorldClick"/>).
        /// </summary>
        public void Click(string name, int index = 1)
        {
            if (Shown(name, index) is null && WorldClick.Find(name, index) is { } thing)
            {
                WorldClick.Click(thing);
            }
            else
            {
                ClickSimulator.Click(Find(name, index));
            }

            Frames(2);
        }

        /// <summary>
        /// Moves the mouse over the element (a tooltip it binds shows), off the one it was over; none: over nothing.
        /// </summary>
        public void Point(string name, int index = 1)
        {
            ClickSimulator.Point(string.IsNullOrEmpty(name) ? null : Find(name, index));
            Frames(1);
        }

        public void Set(string name, string value)
        {
            switch (Find(name))
            {
                case Slider slider:
                    slider.value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case SliderInt slider:
                    slider.value = int.Parse(value);
                    break;
                case Toggle toggle:
                    toggle.value = bool.Parse(value);
                    break;
                case DropdownField dropdown:
                    dropdown.value = dropdown.choices.FirstOrDefault(choice => ScreenPrinter.Render(choice) == value) ?? value;
                    break;
                case TextField textField:
                    textField.value = value;
                    break;
                default:
                    throw new ArgumentException($"'{name}' is no field");
            }

            Frames(2);
        }

        /// <summary>
        /// The element of that name in the front-most shown document that has one (the index-th of them, from 1; a name
        /// "outer.inner" is an element named inner within one named outer), else the one showing that text. As a
        /// player waits for what is still loading (the game reads files on other threads, in real time), frames run
        /// until it shows, for ten seconds at most.
        /// </summary>
        private VisualElement Find(string name, int index = 1)
        {
            var watch = Stopwatch.StartNew();
            VisualElement element;
            while ((element = Shown(name, index)) == null && watch.Elapsed.TotalSeconds < 10 && !PlayerLoop.QuitRequested)
            {
                Thread.Sleep(1);
                Frames(1);
            }

            return element ?? throw new ArgumentException($"No element '{name}' is shown");
        }

        private static VisualElement Shown(string name, int index)
        {
            UIDocument[] documents = ScreenPrinter.ShownDocuments().Reverse().ToArray();
            string[] path = name.Split('.');
            return documents
                       .Select(document => document.rootVisualElement.Query<VisualElement>(path[^1]).ToList()
                           .Where(e => ShownInHierarchy(e) && Within(e, path[..^1])).Skip(index - 1).FirstOrDefault())
                       .FirstOrDefault(e => e != null)
                   ?? documents
                       .Select(document => document.rootVisualElement.Query<TextElement>().ToList()
                           .FirstOrDefault(e => ScreenPrinter.Render(e.text) == name && ShownInHierarchy(e)))
                       .FirstOrDefault(e => e != null);
        }

        private static bool Within(VisualElement element, string[] outerNames)
        {
            int next = outerNames.Length - 1;
            for (VisualElement e = element.hierarchy.parent; e != null && next >= 0; e = e.hierarchy.parent)
            {
                next -= e.name == outerNames[next] ? 1 : 0;
            }

            return next < 0;
        }

        private static bool ShownInHierarchy(VisualElement element)
        {
            for (VisualElement e = element; e != null; e = e.hierarchy.parent)
            {
                if (!ScreenPrinter.IsShown(e))
                {
                    return false;
                }
            }

            return true;
        }

        public string Screen()
        {
            return ScreenPrinter.Print();
        }

        /// <summary>
        /// The audio events posted since the last call.
        /// </summary>
        public string Heard()
        {
            var builder = new StringBuilder();
            for (; _heardEvents < EventManager.Log.Count; _heardEvents++)
            {
                builder.AppendLine($"~ {EventManager.Log[_heardEvents]}");
            }

            return builder.ToString();
        }
    }
}
