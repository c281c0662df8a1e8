/*
 * Builds the game's Unity content in code. Register hands the cursor effect prefab to the asset
 * store, sets the ProjectContext prefab with its installers, and adds four scenes by name, each
 * with the method that creates its objects. Intro and MainMenu follow the same pattern: a camera,
 * a "UI" parent object, and a SceneContext whose installers are a scene installer plus a UI
 * installer that holds that parent. Set fills, by reflection, the serialized fields that point at
 * other objects built here.
 */
using Fabric;
using RALVALOR.Game.Configuration;
using RALVALOR.Game.FX;
using RALVALOR.Game.Scenes;
using RALVALOR.Game.UI.MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace RALVALOR.Host
{
    /// <summary>
    /// Unity's part of the game: the ProjectContext prefab and the scenes with the objects each holds (the Main
    /// scene in MainScene.cs).
    /// </summary>
    public partial class Scenes
    {
        /// <summary>
        /// Shared by every builder below; components of the game's own types are added through it
        /// and returned, rather than with AddComponent.
        /// </summary>
        private readonly Assets _assets;

        public Scenes(Assets assets)
        {
            _assets = assets;
        }

        public void Register()
        {
            _assets.AddPrefab("cursorEffectPrefab", CursorEffectPrefab());
            ProjectContext.SetPrefab(ProjectContextPrefab());
            SceneManager.AddScene("Fabric", Fabric);
            SceneManager.AddScene("Intro", Intro);
            SceneManager.AddScene("MainMenu", MainMenu);
            SceneManager.AddScene("Main", Main);
        }

        private GameObject CursorEffectPrefab()
        {
            GameObject prefab = GameObject.CreatePrefab("CursorEffect");
            _assets.Add<CursorEffectEntity>(prefab);
            return prefab;
        }

        private GameObject ProjectContextPrefab()
        {
            GameObject prefab = GameObject.CreatePrefab("ProjectContext");
            ProjectContext context = prefab.AddComponent<ProjectContext>();
            // All three installers sit on the same prefab object as the ProjectContext that lists
            // them.
            context.Installers = new MonoInstaller[]
            {
                _assets.Add<ProjectInstaller>(prefab),
                _assets.Add<ProjectUIInstaller>(prefab),
                _assets.Add<AudioInstaller>(prefab)
            };
            return prefab;
        }

        /// <summary>
        /// Static because it needs no assets: the scene is one object carrying Fabric's
        /// EventManager and GlobalParameter.
        /// </summary>
        private static void Fabric()
        {
            var fabric = new GameObject("Fabric");
            fabric.AddComponent<EventManager>();
            fabric.AddComponent<GlobalParameter>();
        }

        private void Intro()
        {
            Camera();
            GameObject ui = new("UI");
            GameObject context = new("SceneContext");
            var sceneContext = context.AddComponent<SceneContext>();
            // The UI installer is built first so that its uiParent points at the scene's "UI"
            // object and it is filled before it joins the installer list.
            var introUIInstaller = Installer<IntroUIInstaller>(context, ui);
            sceneContext.Installers = new MonoInstaller[] { _assets.Add<IntroSceneInstaller>(context), introUIInstaller };
            // The scene loader sits on the same object as the SceneContext.
            context.AddComponent<IntroSceneLoader>();

            GameObject manager = new("IntroSceneManager");
            IntroSceneManager introSceneManager = _assets.Add<IntroSceneManager>(manager);
            // Each logo is a child of the manager with an empty Sprite named after it, so that
            // name is all that tells the two apart.
            Set(introSceneManager, "norriZoGamesLogo", Logo(manager, "NorriZoGamesLogo"));
            Set(introSceneManager, "ralvalinLogo", Logo(manager, "RalvalinLogo"));
        }

        private void MainMenu()
        {
            Camera();
            GameObject ui = new("UI");
            GameObject context = new("SceneContext");
            var sceneContext = context.AddComponent<SceneContext>();
            var mainMenuUIInstaller = Installer<MainMenuUIInstaller>(context, ui);
            sceneContext.Installers = new MonoInstaller[] { _assets.Add<MainMenuInstaller>(context), mainMenuUIInstaller };
            context.AddComponent<MainMenuSceneLoader>();
            // Built through the public MainMenuBackdrop, whose returned root is not kept here.
            MainMenuBackdrop();
        }

        /// <summary>
        /// The main menu's backdrop with its looping effects.
        /// </summary>
        public GameObject MainMenuBackdrop()
        {
            // The tree is a root with the zoom effect and three children: the layer with the
            // horizontal effect, the eyes and the fire.
            GameObject backdrop = new("Backdrop");
            _assets.Add<ZoomParallaxEffect>(backdrop);
            GameObject layer = new("BackdropLayer");
            layer.transform.SetParent(backdrop.transform);
            _assets.Add<HorizontalParallaxEffect>(layer);
            GameObject eyes = new("Eyes");
            eyes.transform.SetParent(backdrop.transform);
            // The eyes get a SpriteRenderer before the blink effect is added.
            eyes.AddComponent<SpriteRenderer>();
            _assets.Add<EyesBlinkEffect>(eyes);
            GameObject fire = new("Fire");
            fire.transform.SetParent(backdrop.transform);
            LightFlickerEffect lightFlickerEffect = _assets.Add<LightFlickerEffect>(fire);
            // The fire's Light is created here and handed to the flicker effect through its
            // lightToFlicker field.
            Set(lightFlickerEffect, "lightToFlicker", fire.AddComponent<Light>());
            return backdrop;
        }

        private T Installer<T>(GameObject context, GameObject uiParent) where T : UIInstallerBase
        {
            // The installer itself is added with AddComponent; its uiParent is set before Fill
            // runs on it.
            T installer = context.AddComponent<T>();
            Set(installer, "uiParent", uiParent);
            _assets.Fill(installer);
            return installer;
        }

        private static GameObject Camera()
        {
            var camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            return camera;
        }

        private static SpriteRenderer Logo(GameObject parent, string name)
        {
            GameObject logo = new(name);
            logo.transform.SetParent(parent.transform);
            var spriteRenderer = logo.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = new Sprite { name = name };
            return spriteRenderer;
        }

        /// <summary>
        /// Sets a serialized field that refers to another object of the scene.
        /// </summary>
        internal static void Set(object target, string field, object value)
        {
            // DeclaredOnly is used at each level so that a private field declared on a base class
            // is still found. The search climbs from the runtime type, so the nearest declaring
            // class wins; for a MainMenuUIInstaller, it goes from that class to UIInstallerBase
            // and upwards.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }

            // Reached only when no class in the chain declares the field; the message names the
            // runtime type.
            throw new System.MissingFieldException(target.GetType().Name, field);
        }
    }
}
