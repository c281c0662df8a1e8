/*
 * Builds the Main scene in code. Main lays out the camera, the event system, the UI and World
 * roots, and a SceneContext whose Zenject installers get their scene objects handed over before
 * Assets.Fill resolves the rest by field name. WorldEntities puts the fog, tilemap and mesh
 * entities under Ground and the wind and sun under World. Volumes gives the VolumeManager one
 * Volume per state, and IntroCutScenePlayer wires a VideoPlayer to its entity. The prefabs are
 * built once, on the first call to Main, ahead of every Fill, so that prefab fields can resolve.
 */
using RALVALOR.Core.Util;
using RALVALOR.Game.Camera;
using RALVALOR.Game.Configuration;
using RALVALOR.Game.Entities;
using RALVALOR.Game.Entities.Fog;
using RALVALOR.Game.Entities.GroundInteraction;
using RALVALOR.Game.Entities.Initializers;
using RALVALOR.Game.Entities.Weather;
using RALVALOR.Game.Scenes;
using RALVALOR.Game.UI.CutScenes.Intro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Video;
using Zenject;
using static RALVALOR.Host.Prefabs;

namespace RALVALOR.Host
{
    public partial class Scenes
    {
        /// <summary>
        /// The intro video is not part of the repository: a blank clip of this many seconds stands in for it.
        /// </summary>
        private const double IntroCutSceneSeconds = 60;

        /// <summary>
        /// EntityInstaller field names. Each also names a child of World with its first letter
        /// raised: worldIcons becomes World/WorldIcons.
        /// </summary>
        private static readonly string[] EntityParents =
        {
            "tiles", "agents", "animals", "buildings", "decorations", "tentacles", "fx", "caravans", "weather",
            "quadrants", "worldIcons", "locustHives"
        };

        /// <summary>
        /// Built on first use and kept: building it registers every prefab with the assets, and
        /// later calls to Main reuse those registrations.
        /// </summary>
        private Prefabs _prefabs;

        /// <summary>
        /// The world of the Main scene last made.
        /// </summary>
        internal static GameObject World { get; private set; }

        /// <summary>
        /// The Main scene: the camera with its states and the raycaster of the event system, the world (the parents of the entities and the scene's own
        /// entities: fog, tilemaps, meshes, wind, sun), the volumes, the ground interaction, the intro's video
        /// player, and the SceneContext with the Main installers.
        /// </summary>
        private void Main()
        {
            // Must come before any Fill below, since a GameObject field resolves only from prefabs
            // already registered.
            _prefabs ??= new Prefabs(_assets);
            GameObject camera = Camera();
            camera.transform.rotation = PositionConstants.OrthogonalToCamera;
            Child<AudioListener>(camera, "AudioListener");
            _assets.Add<CameraController>(camera);
            camera.AddComponent<Physics2DRaycaster>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject ui = new("UI");
            GameObject world = new("World");
            // Replaced every time Main runs, so it always refers to the newest scene's world.
            World = world;
            GameObject context = new("SceneContext");
            var sceneContext = context.AddComponent<SceneContext>();

            var mainSceneInstaller = context.AddComponent<MainSceneInstaller>();
            // Handed over before Fill, which resolves only references still missing, so this value
            // is kept rather than looked up by name.
            Set(mainSceneInstaller, "uiParent", ui.transform);
            _assets.Fill(mainSceneInstaller);

            var entityInstaller = context.AddComponent<EntityInstaller>();
            foreach (string parent in EntityParents)
            {
                // For tiles: a child World/Tiles, set as the installer's tiles field.
                Set(entityInstaller, parent, Child(world, char.ToUpperInvariant(parent[0]) + parent[1..]));
            }

            GameObject monument = Child(world, "Monument");
            Set(entityInstaller, "monument", monument);
            Set(entityInstaller, "monumentDistricts", Child(monument, "Districts"));
            Set(entityInstaller, "monumentPillars", Child(monument, "Pillars"));
            Set(entityInstaller, "monumentScaffolds", Child(monument, "Scaffolds"));
            // Handed over explicitly. Resolving it by name would build a new DeathTentaclePrefabs,
            // and filling that would give its shadowTentaclePrefab the effect prefab registered
            // under that name.
            Set(entityInstaller, "deathTentaclePrefabs", _prefabs.DeathTentaclePrefabs);
            _assets.Fill(entityInstaller);
            // Ground holds the scene's own world entities, and the UI installer receives it as its
            // world.
            GameObject ground = Child(world, "Ground");
            WorldEntities(world, ground);
            Volumes();
            // A root object of its own, outside World.
            _assets.Add<GroundInteractionEntity>(new GameObject("GroundInteraction"));

            var uiInstaller = context.AddComponent<UIInstaller>();
            Set(uiInstaller, "uiParent", ui);
            Set(uiInstaller, "world", ground);
            Set(uiInstaller, "agentsStageParent", new GameObject("AgentsStage"));
            Set(uiInstaller, "quadrantUnlockViewParent", new GameObject("QuadrantUnlockViews"));
            // The player is built and filled first, then handed over before the UI installer's own
            // Fill.
            Set(uiInstaller, "introCutScenePlayer", IntroCutScenePlayer());
            _assets.Fill(uiInstaller);

            // Installers in this order: main scene, map, entities, UI. The map installer is added
            // to the context and filled inline.
            sceneContext.Installers = new MonoInstaller[]
            {
                mainSceneInstaller, _assets.Add<MapInstaller>(context), entityInstaller, uiInstaller
            };
            // Made directly instead of through Resolve, then named and filled from
            // components/RandomNamesInstaller.json and by field name.
            var randomNamesInstaller = ScriptableObject.CreateInstance<RandomNamesInstaller>();
            randomNamesInstaller.name = "RandomNamesInstaller";
            _assets.Fill(randomNamesInstaller);
            sceneContext.ScriptableObjectInstallers = new ScriptableObjectInstaller[] { randomNamesInstaller };
            // Added last, once the context has its installers and every world and UI object
            // exists.
            context.AddComponent<MainSceneLoader>();
        }

        /// <summary>
        /// The entities of the world that the bindings find in the scene; those of the ground (what the fake world
        /// stands in for) under their own parent, the entities' parents stay active.
        /// </summary>
        private void WorldEntities(GameObject world, GameObject ground)
        {
            // Fog, tilemaps and meshes go under Ground rather than under World's entity parents.
            _assets.Add<FogOfWarEntity>(Child(ground, "FogOfWar"));
            _assets.Add<FogEntity>(Child(ground, "Fog"));
            GameObject tilemaps = Child(ground, "Tilemaps");
            Grid grid = tilemaps.AddComponent<Grid>();
            // The Grid sits on the same object as TilemapsEntity. The entity is filled when added,
            // and the grid is set afterwards, so it replaces whatever Fill gave that field.
            Set(_assets.Add<TilemapsEntity>(tilemaps), "grid", grid);
            _assets.Add<TileTypeMeshesEntity>(Child(ground, "TileTypeMeshes"));
            _assets.Add<MacroTileDebugMeshesEntity>(Child(ground, "MacroTileDebugMeshes"));
            GameObject wind = Child(world, "Wind");
            WindZone windZone = wind.AddComponent<WindZone>();
            // Same pattern: the WindZone is on the entity's own object and is set after Fill.
            Set(_assets.Add<WindEntity>(wind), "windZone", windZone);
            GameObject sun = Child(world, "Sun");
            Light sunLight = sun.AddComponent<Light>();
            // The Light and its URP data live on the Sun object itself. Both are made before the
            // entity and set on it after it is filled.
            UniversalAdditionalLightData sunLightData = sun.AddComponent<UniversalAdditionalLightData>();
            SunlightEntity sunlight = _assets.Add<SunlightEntity>(sun);
            Set(sunlight, "lightComponent", sunLight);
            Set(sunlight, "lightData", sunLightData);
        }

        private void Volumes()
        {
            GameObject volumes = new("Volumes");
            VolumeManager volumeManager = _assets.Add<VolumeManager>(volumes);
            // Each name gives a field and a child: strategyView becomes the field
            // strategyViewVolume and the child Volumes/StrategyView, which carries its own Volume.
            foreach (string volume in new[] { "day", "night", "eclipse", "plague", "cataclysm", "strategyView" })
            {
                Set(volumeManager, volume + "Volume", Child<Volume>(volumes, char.ToUpperInvariant(volume[0]) + volume[1..]));
            }
        }

        private IntroCutScenePlayer IntroCutScenePlayer()
        {
            GameObject player = new("IntroCutScenePlayer");
            var videoPlayer = player.AddComponent<VideoPlayer>();
            // The clip runs IntroCutSceneSeconds and takes the asset's name.
            videoPlayer.clip = new VideoClip("introCutScene", IntroCutSceneSeconds, 30);
            // A 1920 by 1080 target with no depth buffer for the video to render into.
            videoPlayer.targetTexture = new RenderTexture(1920, 1080, 0) { name = "introCutScene" };
            IntroCutScenePlayer introCutScenePlayer = _assets.Add<IntroCutScenePlayer>(player);
            // Set after Add, so this VideoPlayer replaces whatever Fill resolved for that field.
            Set(introCutScenePlayer, "videoPlayer", videoPlayer);
            return introCutScenePlayer;
        }
    }
}
