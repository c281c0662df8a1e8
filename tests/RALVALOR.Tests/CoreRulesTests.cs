/*
 * Checks the rules under the intro and main menu: save game status and storage, scene loading, the
 * stack of open windows, window ids and hotkeys, localization key validation, text helpers and
 * polygon triangulation. Tests that touch the engine run their body inside EngineThread.Run and
 * wait on async work with RunUntilDone, which pumps PlayerLoop frames until the UniTask completes.
 * The pure model tests call their services directly. The class sits in the EngineCollection
 * collection, so xUnit runs it one test at a time with the other classes of that collection.
 */
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The rules of the game model that the intro and main menu jobs rest on.
    /// </summary>
    [Collection(EngineCollection.Name)]
    public class CoreRulesTests
    {
        /// <summary>
        /// Pumps at most 5000 frames, sleeping a millisecond after each, so awaits on frames or on
        /// other threads get a chance to finish; GetResult then rethrows a failure of the task,
        /// which fails the test instead of losing the error.
        /// </summary>
        private static void RunUntilDone(UniTask task)
        {
            var awaiter = task.GetAwaiter();
            for (int frame = 0; !awaiter.IsCompleted && frame < 5000; frame++)
            {
                PlayerLoop.RunFrame();
                System.Threading.Thread.Sleep(1);
            }

            awaiter.GetResult();
        }

        /// <summary>
        /// Each call makes a fresh temp folder, so no two tests share a savegame.json; pretty is
        /// passed to the storage and decides whether it writes indented JSON.
        /// </summary>
        private static (SaveGameService Service, FileSystemSaveGameStorage Storage, string Folder) SaveGames(bool pretty = false)
        {
            string folder = Directory.CreateTempSubdirectory("ralvalor-saves-").FullName;
            var storage = new FileSystemSaveGameStorage(new FileSystem(folder), pretty);
            return (new SaveGameService(storage), storage, folder);
        }

        [Fact]
        public void TheSaveGameStatusTellsWhetherThereIsARunToContinue()
        {
            EngineThread.Run(() =>
            {
                var (service, storage, folder) = SaveGames();
                Assert.Equal(SaveGameStatus.None, service.Status.Value);
                var statuses = new System.Collections.Generic.List<SaveGameStatus>();
                // A subscription to the reactive status delivers its current value at once, which
                // is why the expected list below starts with None before any load.
                service.Status.Subscribe(statuses.Add);

                RunUntilDone(service.LoadAsync());
                Assert.Equal(SaveGameStatus.None, service.Status.Value);

                RunUntilDone(storage.OverrideSaveGameAsync("{\"day\": 3}"));
                RunUntilDone(service.LoadAsync());
                Assert.Equal(SaveGameStatus.Ok, service.Status.Value);
                // Each load passes through Ongoing, and a load that finds no file falls back to
                // None: None on subscribe, Ongoing then None for the empty folder, Ongoing then Ok
                // once a save exists.
                Assert.Equal(new[] { SaveGameStatus.None, SaveGameStatus.Ongoing, SaveGameStatus.None, SaveGameStatus.Ongoing, SaveGameStatus.Ok }, statuses);

                // Deleting resets the status to None at once and removes the file, so the folder
                // is left empty.
                service.DeleteSaveGame();
                Assert.Equal(SaveGameStatus.None, service.Status.Value);
                Assert.Empty(Directory.GetFiles(folder));
            });
        }

        [Fact]
        public void AnEmptySaveGameIsNoRunToContinue()
        {
            EngineThread.Run(() =>
            {
                var (service, _, folder) = SaveGames();
                // A file holding only whitespace is expected to load as no save at all, not as a
                // broken one.
                File.WriteAllText(Path.Combine(folder, "savegame.json"), "  ");

                RunUntilDone(service.LoadAsync());

                Assert.Equal(SaveGameStatus.None, service.Status.Value);
            });
        }

        [Fact]
        public void ASaveGameIsWrittenCompactOrPrettyAsTheSettingsSay()
        {
            EngineThread.Run(() =>
            {
                var (_, compact, compactFolder) = SaveGames();
                var (_, pretty, prettyFolder) = SaveGames(pretty: true);

                // The compact store is given spaced JSON and the file must come out without the
                // spaces, so storage rewrites the content instead of writing the string as given.
                RunUntilDone(compact.OverrideSaveGameAsync("{ \"day\" :  3 }"));
                RunUntilDone(pretty.OverrideSaveGameAsync("{\"day\":3}"));

                Assert.Equal("{\"day\":3}", File.ReadAllText(Path.Combine(compactFolder, "savegame.json")));
                Assert.Contains("\n", File.ReadAllText(Path.Combine(prettyFolder, "savegame.json")));
            });
        }

        [Fact]
        public void WhileAScenesLoadsAnotherLoadIsIgnoredAndEnteringTheSceneEndsTheLoading()
        {
            EngineThread.Run(() =>
            {
                int loads = 0;
                // Counts each load of the MainMenu scene, so the test can see that the second
                // LoadMainMenuScene call starts no load of its own.
                SceneManager.AddScene("MainMenu", () => loads++);
                var loader = new SceneLoader();
                var exits = new System.Collections.Generic.List<SceneId>();
                var enters = new System.Collections.Generic.List<SceneId>();
                loader.OnSceneExitAsObservable().Subscribe(exits.Add);
                loader.OnSceneEnterAsObservable().Subscribe(enters.Add);
                loader.EnterScene(SceneId.Intro);

                loader.LoadMainMenuScene();
                loader.LoadMainMenuScene();
                // Sixty frames give the load time to run; the loader must still report loading
                // afterwards, because only EnterScene ends it.
                for (int frame = 0; frame < 60; frame++)
                {
                    PlayerLoop.RunFrame();
                }

                Assert.True(loader.IsLoading);
                Assert.Equal(1, loads);
                // Starting the load exits Intro exactly once, even though the load was asked for
                // twice.
                Assert.Equal(new[] { SceneId.Intro }, exits);
                loader.EnterScene(SceneId.MainMenu);
                Assert.False(loader.IsLoading);
                Assert.Equal(new[] { SceneId.Intro, SceneId.MainMenu }, enters);
            });
        }

        [Fact]
        public void WindowsCloseInTheOrderOppositeToTheirOpening()
        {
            var service = new UIElementService();
            service.ShowUiElement(UIElementId.Tribe);
            service.ShowUiElement(UIElementId.Worship);

            // Showing Worship leaves SpiritualUpgradesWindow as the last opened element, and
            // hiding goes back through the windows newest first until none is left.
            Assert.Equal(UIElementId.SpiritualUpgradesWindow, service.LastOpenedUiElement);
            Assert.True(service.TryHideLastUiElement());
            Assert.Equal(UIElementId.Tribe, service.LastOpenedUiElement);
            Assert.True(service.TryHideLastUiElement());
            Assert.False(service.TryHideLastUiElement());
            Assert.False(service.AnyUiElementShown);
        }

        [Fact]
        public void AWindowThatCannotBeToggledIgnoresItsHotkeyButNotItsCaller()
        {
            var service = new UIElementService();
            var states = new System.Collections.Generic.List<bool>();
            // The expected states allow one false before any show, none for the ignored toggle,
            // one true for the first Show and none for the second Show of a window that is already
            // visible.
            service.OnUIElementStateChangedAsObservable(UIElementId.JourneyWindow).Subscribe(states.Add);
            service.SetCanBeToggled(UIElementId.JourneyWindow, false);

            // With toggling turned off, the toggle does nothing, while the Show calls below still
            // open the window.
            service.ToggleUiElement(UIElementId.JourneyWindow);
            Assert.False(service.IsVisible(UIElementId.JourneyWindow));

            service.ShowUiElement(UIElementId.JourneyWindow);
            service.ShowUiElement(UIElementId.JourneyWindow);
            service.SetCanBeToggled(UIElementId.JourneyWindow, true);
            service.ToggleUiElement(UIElementId.JourneyWindow);
            Assert.Equal(new[] { false, true, false }, states);
        }

        [Fact]
        public void EveryNameOfAWindowReachesTheSameWindowAndItsHotkeyTogglesItOnce()
        {
            // These pairs are two names for one enum value, so a lookup by either name reaches the
            // same window.
            Assert.Equal(UIElementId.ActsWindow, UIElementId.Act);
            Assert.Equal(UIElementId.SendOutpostCaravan, UIElementId.SendCaravanPanel);
            Assert.Equal(UIElementId.SendOutpostCaravan, UIElementId.SendOutpostCaravanPopup);
            var ids = Enums.GetValues<UIElementId>().ToList();
            // Although some values have more than one name, GetValues must yield each value once,
            // or windows would be listed twice.
            Assert.Equal(ids.Distinct().Count(), ids.Count);
            var keys = ids.Select(id => id.ToKeyCode()).Where(key => key.HasValue).ToList();
            // Among the ids that have a hotkey, no two share one.
            Assert.Equal(keys.Distinct().Count(), keys.Count);
            Assert.Equal(KeyCode.Escape, UIElementId.GamePreferencesWindow.ToKeyCode());
        }

        [Fact]
        public void OnlyTheKeysOfEventsJourneyEventsAndStartingOptionsAreValidatedElsewhere()
        {
            Assert.True(TableReferenceId.GameData.HasExternalValidation());
            Assert.False(TableReferenceId.Main.HasExternalValidation());
            // A key starting with "event." passes but "eventEffect." does not, so the predicate
            // does more than check that a key starts with "event".
            Assert.True(TableReferenceId.GameData.GetExternalValidationPredicate()("event.flood.title"));
            Assert.False(TableReferenceId.GameData.GetExternalValidationPredicate()("eventEffect.food"));
            Assert.True(TableReferenceId.Settings.GetExternalValidationPredicate()("startingOption.tents"));
            // The same event key is rejected for the Main table, whose keys get no external check.
            Assert.False(TableReferenceId.Main.GetExternalValidationPredicate()("event.flood.title"));
        }

        [Fact]
        public void TextsGetTheGamesColorsAndNamesBecomeStyleClasses()
        {
            // Named color tags become color tags with a hex value, while other rich text tags such
            // as b are left as they are.
            Assert.Equal("a <color=#E0533D>red</color> and <color=#FFFFFF>white</color> <b>b</b>", "a <red>red</red> and <white>white</white> <b>b</b>".ReplaceColors());
            Assert.Equal("spirits-of-the-forest", "SpiritsOfTheForest".ToKebabCase());
            // A run of capitals stays one word until the capital that starts the next word, so
            // "HUDUi" splits into "hud" and "ui".
            Assert.Equal("hud-ui-element", "HUDUiElement".ToKebabCase());
            Assert.Equal("main-menu", SceneId.MainMenu.ToKebabCase());
        }

        [Fact]
        public void APolygonIsSplitIntoTrianglesThatCoverItOnce()
        {
            var square = new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
            var arrow = new[] { new Vector2(0, 0), new Vector2(4, 2), new Vector2(0, 4), new Vector2(1, 2) };

            // A four-cornered polygon gives two triangles, that is six indices.
            Assert.Equal(6, Triangulator.Triangulate(square).Length);
            int[] triangles = Triangulator.Triangulate(arrow);
            Assert.Equal(6, triangles.Length);
            Assert.DoesNotContain(triangles.Chunk(3), t => t.Contains(1) && t.Contains(3) && !t.Contains(0) && !t.Contains(2));
            // Sums half the absolute cross product of each triangle's edge vectors. The arrow's
            // shoelace area is (0 + 16 - 4 + 0) / 2 = 6, so any overlapping or missing triangle
            // would move the total away from 6.
            float area = triangles.Chunk(3).Sum(t => Mathf.Abs((arrow[t[1]].x - arrow[t[0]].x) * (arrow[t[2]].y - arrow[t[0]].y) - (arrow[t[1]].y - arrow[t[0]].y) * (arrow[t[2]].x - arrow[t[0]].x)) / 2);
            Assert.Equal(6f, area, 3);
            // Two points enclose nothing, so the result is an empty index array rather than an
            // error.
            Assert.Empty(Triangulator.Triangulate(new[] { Vector2.zero, Vector2.one }));
        }
    }
}
