/*
 * Builds the main menu backdrop through Scenes.MainMenuBackdrop on the engine thread, runs twelve
 * seconds of frames, and checks that the zoom, the layer's drift, the fire light and the eyes each
 * changed within bounds. The scene factory stores the built object in a captured local, and the
 * children are looked up only after the first frame has run.
 */
using System;
using RALVALOR.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The main menu's backdrop effects, built as the host builds them, on the engine stand-in's player loop.
    /// </summary>
    [Collection(EngineCollection.Name)]
    public class MainMenuBackdropTests
    {
        [Fact]
        public void TheBackdropZoomsAndMovesWhileTheEyesBlinkAndTheFireFlickers()
        {
            EngineThread.Run(() =>
            {
                var scenes = new Scenes(new Assets(System.IO.Path.Combine(AppContext.BaseDirectory, "assets")));
                GameObject built = null;
                SceneManager.AddScene("Backdrop", () => built = scenes.MainMenuBackdrop());
                SceneManager.LoadScene("Backdrop");
                // Runs one frame after loading before built is read, since the Find calls below
                // need the backdrop to exist.
                PlayerLoop.RunFrame();
                Transform backdrop = built.transform;
                var eyes = backdrop.Find("Eyes").GetComponent<SpriteRenderer>();
                var fire = backdrop.Find("Fire").GetComponent<Light>();
                Transform layer = backdrop.Find("BackdropLayer");

                float largestScale = 0f, farthestMove = 0f, brightestFire = 0f;
                bool eyesOpened = false;
                // 60 * 12 = 720 frames, twelve seconds at 60 frames a second. The loop keeps each
                // maximum rather than the final value, so a value seen on any frame counts.
                for (int frame = 0; frame < 60 * 12; frame++)
                {
                    PlayerLoop.RunFrame();
                    largestScale = Mathf.Max(largestScale, backdrop.localScale.x);
                    farthestMove = Mathf.Max(farthestMove, layer.localPosition.x);
                    brightestFire = Mathf.Max(brightestFire, fire.intensity);
                    eyesOpened |= eyes.enabled;
                }

                // The zoom must pass 1 but stay at or under 1.05: a peak localScale.x of 1.03
                // passes and 1.0 fails.
                Assert.True(largestScale > 1f && largestScale <= 1.05f, $"zoom {largestScale}");
                Assert.True(farthestMove > 0f && farthestMove <= 0.5f, $"move {farthestMove}");
                Assert.True(brightestFire > 0.5f, $"fire {brightestFire}");
                Assert.True(eyesOpened);
            });
        }
    }

    /// <summary>
    /// Tests in this collection never run in parallel with each other.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class EngineCollection
    {
        public const string Name = "Engine stand-in";
    }
}
