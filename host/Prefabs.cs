/*
 * Builds the Main scene's prefabs as GameObject trees and registers each with Assets under the
 * name of the field that refers to it, so later fills resolve those fields. The constructor runs
 * Entities, then Interface. Each builder makes the root with Prefab<T>, which adds and fills the
 * entity component in one step, then adds children and components and sets the entity's fields to
 * them. Because a component is filled the moment it is added, its prefab fields resolve only to
 * prefabs registered earlier. Child, Sprites, Animated and Collider are shared helpers, and the
 * scenes use Child as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Monument.Districts.Constructs;
using RALVALOR.Core.Models.Monument.Pillars;
using RALVALOR.Core.Models.Monument.Scaffolds;
using RALVALOR.Core.Util;
using RALVALOR.Game.Entities;
using RALVALOR.Game.Entities.Buildings;
using RALVALOR.Game.Entities.Death;
using RALVALOR.Game.Entities.Death.Types;
using RALVALOR.Game.Entities.Locust.Hives;
using RALVALOR.Game.Entities.Monument.Altar;
using RALVALOR.Game.Entities.Monument.Cloud;
using RALVALOR.Game.Entities.Monument.Constructs;
using RALVALOR.Game.Entities.Monument.Districts;
using RALVALOR.Game.Entities.Monument.Pillars;
using RALVALOR.Game.Entities.Monument.Scaffolds;
using RALVALOR.Game.Entities.Quadrant;
using RALVALOR.Game.Entities.SpiritsOfTheForest;
using RALVALOR.Game.Entities.Tiles;
using RALVALOR.Game.Entities.Water.Animation;
using RALVALOR.Game.Entities.Weather;
using RALVALOR.Game.Entities.Weather.Implementations;
using RALVALOR.Game.Entities.WorldIcons.Implementations;
using RALVALOR.Game.FX;
using RALVALOR.Game.UI.AgentsStage;
using RALVALOR.Game.UI.Quadrants;
using TMPro;
using UnityEngine;
using UnityEngine.U2D.Animation;
using UnityEngine.UI;
using UnityEngine.VFX;
using static RALVALOR.Host.Scenes;

namespace RALVALOR.Host
{
    /// <summary>
    /// The prefabs of the Main scene, each with the components and children the code looks up and blank art,
    /// handed to the assets by the name of the field that holds them (the tables of prefabs by type are filled
    /// from them the same way).
    /// </summary>
    public class Prefabs
    {
        /// <summary>
        /// Field names of the building prefabs. Each is also the prefab's name with its first
        /// letter raised: copperOreMine gives CopperOreMine.
        /// </summary>
        private static readonly string[] Buildings =
        {
            "beacon", "copperFurnace", "copperOreMine", "cropFarm", "cropField", "excavation", "explorerPlatform",
            "floodBarrier", "granary", "greenMedicineFarm", "huntersHall", "shepherdsGateway", "lumberCamp",
            "outpostFire", "redMedicineFarm", "spiritLodge", "stockpile", "stonePit", "tent", "theFire", "tinkery",
            "tradePost", "yellowMedicineFarm"
        };

        /// <summary>
        /// These field names are also the prefab names exactly as written, lower-case first letter
        /// included.
        /// </summary>
        private static readonly string[] GroundInteractions =
        {
            "plainGroundInteraction", "forestGroundInteraction", "rockGroundInteraction", "poppyFieldGroundInteraction",
            "toadPondGroundInteraction", "mushroomSwampGroundInteraction", "copperOreGroundInteraction",
            "ruinOreGroundInteraction", "waterGroundInteraction"
        };

        /// <summary>
        /// Places on each agents stage, spread along x around the stage's middle.
        /// </summary>
        private const int AgentsStageSlots = 6;

        /// <summary>
        /// Used both to register prefabs and to add components, which it fills on the spot.
        /// </summary>
        private readonly Assets _assets;

        public Prefabs(Assets assets)
        {
            _assets = assets;
            // Entities before Interface. Nothing is filled again afterwards, so each prefab's own
            // GameObject fields see only what was registered before it.
            Entities();
            Interface();
        }

        /// <summary>
        /// The death tentacles: their table names a field like the shadow tentacle of the effects, so it is made here.
        /// </summary>
        public DeathTentaclePrefabs DeathTentaclePrefabs { get; private set; }

        private void Entities()
        {
            // The agent is built first, while nothing is registered yet, so none of its GameObject
            // fields can resolve to a prefab.
            _assets.AddPrefab("agentPrefab", Agent());
            // Registered under the field name tilePrefab, while the object itself is named Tile;
            // the same split holds for most entries here.
            _assets.AddPrefab("tilePrefab", Prefab<TileEntity>("Tile").gameObject);
            _assets.AddPrefab("animalPrefab", Prefab<AnimalEntity>("Animal").gameObject);
            _assets.AddPrefab("antelopePrefab", Antelope());
            foreach (string building in Buildings)
            {
                _assets.AddPrefab(building, Building(building));
            }

            _assets.AddPrefab("outpostCaravan", Caravan("OutpostCaravan"));
            _assets.AddPrefab("tradeCaravan", Caravan("TradeCaravan"));
            // Each decoration prefab is named like its field, with its sprite on a Sprite child.
            foreach (string decoration in Decorations())
            {
                _assets.AddPrefab(decoration, Sprites(Prefab(decoration), "Sprite"));
            }

            // Both rain prefabs use RainWeatherEntity and differ only in name.
            _assets.AddPrefab("lightRain", Particles<RainWeatherEntity>("LightRain", "weatherParticleSystem"));
            _assets.AddPrefab("heavyRain", Particles<RainWeatherEntity>("HeavyRain", "weatherParticleSystem"));
            _assets.AddPrefab("locust", Particles<LocustWeatherEntity>("Locust", "weatherParticleSystem"));
            _assets.AddPrefab("quadrantPrefab", Prefab<QuadrantEntity>("Quadrant").gameObject);
            // locustHivePrefab is the hive entity. locustHive, a few lines below, is a different
            // prefab: its world icon.
            _assets.AddPrefab("locustHivePrefab", LocustHive());
            _assets.AddPrefab("resourceCluster", Sprites(Prefab<ResourceClusterWorldIcon>("ResourceClusterIcon").gameObject, "Icon"));
            _assets.AddPrefab("locustHive", Sprites(Prefab<LocustHiveWorldIcon>("LocustHiveIcon").gameObject, "Icon"));
            _assets.AddPrefab("monumentDistrictPrefab", MonumentDistrict());
            _assets.AddPrefab("monumentPillarPrefab", MonumentPillar());
            _assets.AddPrefab("monumentAltarPrefab", MonumentAltar());
            _assets.AddPrefab("monumentScaffoldPrefab", MonumentScaffold());
            _assets.AddPrefab("monumentCloudPrefab", MonumentCloud());
            _assets.AddPrefab("shadowFogPrefab", Particles<ShadowFogEntity>("ShadowFog", "fogParticleSystem"));
            _assets.AddPrefab("shadowTentaclePrefab", Particles<ShadowTentacleEntity>("ShadowTentacle", "tentacleParticleSystem"));
            _assets.AddPrefab("lightningPrefab", Effect(Prefab<LightningEntity>("Lightning").gameObject));
            _assets.AddPrefab("waterAnimationPrefab", Particles<WaterAnimationEntity>("WaterAnimation", "waterParticleSystem"));
            _assets.AddPrefab("spiritsOfTheForestPrefab", SpiritsOfTheForest());
            // Made outside Assets, so no data file and no field name fill it. Only the two
            // tentacle fields are set, each to a prefab that is never registered.
            DeathTentaclePrefabs = ScriptableObject.CreateInstance<DeathTentaclePrefabs>();
            DeathTentaclePrefabs.name = "deathTentaclePrefabs";
            Set(DeathTentaclePrefabs, "waterTentaclePrefab", Tentacle<WaterDeathTentacleEntity>("WaterTentacle"));
            Set(DeathTentaclePrefabs, "shadowTentaclePrefab", Tentacle<ShadowDeathTentacleEntity>("ShadowTentacle"));

            // Effects the scene's ground interaction and the tile graphics' resources name.
            foreach (string groundInteraction in GroundInteractions)
            {
                // Each of these is just a named object with a VisualEffect and no entity
                // component.
                _assets.AddPrefab(groundInteraction, Effect(Prefab(groundInteraction)));
            }

            // shadowObject is a bare GameObject named Shadow.
            _assets.AddPrefab("shadowObject", Prefab("Shadow"));
            GameObject treeInteraction = Prefab("ResourceInteraction");
            // The entity is filled on Add. The VisualEffect is then added to the same object and
            // set, so it ends up in that field.
            Set(_assets.Add<TreeInteractionEntity>(treeInteraction), "visualEffect", treeInteraction.AddComponent<VisualEffect>());
            // Registered under a name that differs from the object's own name,
            // ResourceInteraction.
            _assets.AddPrefab("resourceInteractionVisualEffect", treeInteraction);
        }

        private void Interface()
        {
            // The world-space panel and the four agents stages, one per background.
            _assets.AddPrefab("quadrantUnlockViewPrefab", UnlockQuadrantView());
            _assets.AddPrefab("home", AgentsStage("Home"));
            _assets.AddPrefab("outskirts", AgentsStage("Outskirts"));
            _assets.AddPrefab("forest", AgentsStage("Forest"));
            _assets.AddPrefab("inTheDark", AgentsStage("InTheDark"));
        }

        private GameObject Agent()
        {
            AgentEntity agent = Prefab<AgentEntity>("Agent");
            Collider(agent.gameObject, 0.5f);
            GameObject body = Child(agent.gameObject, "Body");
            GameObject augmentation = Child(body, "Augmentation");
            GameObject variations = Child(augmentation, "AgentVariations");
            // The Animator sits on AgentVariations, the same object that gets AgentVariationEntity
            // next.
            Animated(variations);
            Set(agent, "agentVariationEntity", _assets.Add<AgentVariationEntity>(variations));
            // One child per sprite category, named as the enum value. Each gets a renderer with
            // blank art, a resolver set to that category's library category with the label
            // Default, and a SpriteSkin.
            foreach (AgentSpriteCategory category in Enum.GetValues<AgentSpriteCategory>())
            {
                GameObject part = Sprites(Child(variations, category.ToString()));
                part.AddComponent<SpriteResolver>().SetCategoryAndLabel(category.ToSpriteLibraryCategory(), "Default");
                part.AddComponent<SpriteSkin>();
            }

            GameObject behaviour = Child(agent.gameObject, "Behaviour");
            GameObject failedBehaviour = Child(behaviour, "FailedBehaviour");
            // Starts inactive; the agent receives it as failedBehaviourObject.
            failedBehaviour.SetActive(false);
            GameObject interaction = Child(agent.gameObject, "Interaction");
            Set(agent, "agentVariations", variations);
            // Only Body is toggled on fade and moved, while the agent's root keeps its place.
            Set(agent, "gameObjectsToToggleActiveWhenFade", new[] { body });
            Set(agent, "behaviourParent", behaviour);
            Set(agent, "behaviourIcon", Child<SpriteRenderer>(behaviour, "BehaviourIcon"));
            Set(agent, "behaviourFailedIcon", Child<SpriteRenderer>(failedBehaviour, "BehaviourFailedIcon"));
            Set(agent, "failedBehaviourObject", failedBehaviour);
            Set(agent, "interactionParent", interaction);
            Set(agent, "interactionCanvasGroup", interaction.AddComponent<CanvasGroup>());
            Set(agent, "interactionText", Child<TextMeshProUGUI>(interaction, "Text"));
            Set(agent, "spriteMask", Child<SpriteMask>(agent.gameObject, "UnderwaterMask"));
            Set(agent, "transformsToMove", new[] { body.transform });
            Set(agent, "augmentationBodyReplacementTransformToMove", augmentation.transform);
            return agent.gameObject;
        }

        private GameObject Antelope()
        {
            AnimalTypeEntity antelope = Prefab<AnimalTypeEntity>("Antelope");
            GameObject animated = Child(antelope.gameObject, "Animated");
            Animated(animated);
            // The dead sprite sits on Dead/Sprite, and the Dead object starts inactive.
            GameObject dead = Sprites(Child(antelope.gameObject, "Dead"), "Sprite");
            dead.SetActive(false);
            Child<SpriteMask>(antelope.gameObject, "UnderwaterMask");
            Set(antelope, "animatedGameObject", animated);
            Set(antelope, "deadGameObject", dead);
            // Sprites returns the object it was given, here the Sprite child of Animated, so its
            // renderer is the one that fades.
            Set(antelope, "spriteRenderersToFade", new[] { Sprites(Child(animated, "Sprite")).GetComponent<SpriteRenderer>() });
            return antelope.gameObject;
        }

        /// <summary>
        /// A building by the field that holds it: its sprite, locust swarm and placement effect, and what its kind
        /// of entity looks up (fires give light, the furnace smokes and glows, the field ripens...).
        /// </summary>
        private GameObject Building(string field)
        {
            // Only the first letter is raised: shepherdsGateway gives ShepherdsGateway.
            string name = char.ToUpperInvariant(field[0]) + field[1..];
            // Five fields get their own entity type; every other building gets a plain
            // BuildingEntity.
            BuildingEntity building = field switch
            {
                "copperFurnace" => Prefab<CopperFurnaceEntity>(name),
                "cropField" => Prefab<CropFieldEntity>(name),
                "shepherdsGateway" => Prefab<ShepherdsGatewayEntity>(name),
                "spiritLodge" => Prefab<SpiritLodgeEntity>(name),
                "theFire" => Prefab<TheFireEntity>(name),
                _ => Prefab<BuildingEntity>(name)
            };
            GameObject root = building.gameObject;
            Collider(root);
            GameObject sprite = Sprites(Child(root, "Sprite"));
            GameObject locustParticles = Child(root, "LocustParticles");
            // The locust particles are a child with a ParticleSystem, handed to the building as
            // that GameObject.
            locustParticles.AddComponent<ParticleSystem>();
            Set(building, "transformsToMoveInWater", new[] { sprite.transform });
            Set(building, "locustParticles", locustParticles);
            Set(building, "placementVisualEffect", Child<VisualEffect>(root, "PlacementEffect"));
            // Extra parts for four of the subtypes. TheFireEntity and plain buildings get nothing
            // here.
            switch (building)
            {
                case CopperFurnaceEntity:
                    Set(building, "smokeParticleSystem", Child<ParticleSystem>(root, "Smoke"));
                    Set(building, "fireVisualEffect", Child<VisualEffect>(root, "Fire"));
                    // The furnace gets a flickering FireLight child just as the fires do, but set
                    // on the furnace entity itself.
                    Set(building, "fireLightFlicker", FireLight(root));
                    break;
                case CropFieldEntity:
                    Set(building, "spriteUnripe", Child<SpriteRenderer>(root, "Unripe"));
                    Set(building, "spriteRipe", Child<SpriteRenderer>(root, "Ripe"));
                    break;
                case ShepherdsGatewayEntity:
                    Set(building, "onFinishedParticleSystem", Child<ParticleSystem>(root, "OnFinished"));
                    break;
                case SpiritLodgeEntity:
                    Set(building, "smokeParticleSystem", Child<ParticleSystem>(root, "Smoke"));
                    break;
            }

            // Both fires add a LightEmittingEntity to the same root, with their own FireLight
            // child and a Fire effect.
            if (field is "theFire" or "outpostFire")
            {
                LightEmittingEntity lightEmitting = _assets.Add<LightEmittingEntity>(root);
                FXLightFlicker fireLightFlicker = FireLight(root);
                // The flicker's Light sits on the same FireLight object, so GetComponent finds it
                // there.
                Set(lightEmitting, "fireLight", fireLightFlicker.GetComponent<Light>());
                Set(lightEmitting, "fireLightFlicker", fireLightFlicker);
                Set(lightEmitting, "ambientLight", Child<Light>(root, "AmbientLight"));
                Set(lightEmitting, "fireVisualEffect", Child<VisualEffect>(root, "Fire"));
            }

            return root;
        }

        private FXLightFlicker FireLight(GameObject building)
        {
            GameObject fireLight = Child(building, "FireLight");
            // The flicker is filled first, then its Light is added and set, replacing what Fill
            // gave that field.
            FXLightFlicker flicker = _assets.Add<FXLightFlicker>(fireLight);
            Set(flicker, "lightToFlicker", fireLight.AddComponent<Light>());
            return flicker;
        }

        private GameObject Caravan(string name)
        {
            CaravanEntity caravan = Prefab<CaravanEntity>(name);
            Collider(caravan.gameObject);
            // The cart's sprite is on Cart/Sprite, while each wheel carries its sprite on itself
            // so its transform turns with it.
            GameObject cart = Sprites(Child(caravan.gameObject, "Cart"), "Sprite");
            Transform[] wheels = { Sprites(Child(cart, "FrontWheel")).transform, Sprites(Child(cart, "BackWheel")).transform };
            GameObject ox = Sprites(Child(caravan.gameObject, "Ox"), "Sprite");
            // A single ox: its entity and Animator sit on the Ox object, and its sprite on
            // Ox/Sprite.
            OxEntity oxEntity = _assets.Add<OxEntity>(ox);
            Set(oxEntity, "oxAnimator", Animated(ox));
            Set(caravan, "cartTransform", cart.transform);
            Set(caravan, "fireTransform", Child(cart, "Fire").transform);
            Set(caravan, "wheelTransforms", wheels);
            Set(caravan, "oxEntities", new[] { oxEntity });
            Set(caravan, "spriteMask", Child<SpriteMask>(caravan.gameObject, "UnderwaterMask"));
            // The cart and the ox are the parts moved; the caravan root stays where it is.
            Set(caravan, "transformsToMove", new[] { cart.transform, ox.transform });
            return caravan.gameObject;
        }

        private static IEnumerable<string> Decorations()
        {
            // Numbers start at 1 and are padded to two digits: Numbered("bush", 12) gives bush01
            // to bush12.
            IEnumerable<string> Numbered(string kind, int count) => Enumerable.Range(1, count).Select(i => $"{kind}{i:00}");
            // 6 + 6 + 6 + 12 + 5 = 35 names, each used both as the field name and as the prefab
            // name.
            return Numbered("mushrooms", 6).Concat(Numbered("rock", 6)).Concat(Numbered("reeds", 6))
                .Concat(Numbered("bush", 12)).Concat(Numbered("ruins", 5));
        }

        private GameObject LocustHive()
        {
            LocustHiveEntity hive = Prefab<LocustHiveEntity>("LocustHive");
            Collider(hive.gameObject);
            Set(hive, "spriteRenderer", Child<SpriteRenderer>(hive.gameObject, "Sprite"));
            // The hive gets the particle system's GameObject, not the ParticleSystem.
            Set(hive, "locustParticles", Child<ParticleSystem>(hive.gameObject, "LocustParticles").gameObject);
            return hive.gameObject;
        }

        /// <summary>
        /// A district with a construct for each shape in each district's list.
        /// </summary>
        private GameObject MonumentDistrict()
        {
            MonumentDistrictEntity district = Prefab<MonumentDistrictEntity>("MonumentDistrict");
            // One construct per shape, built once and shared: all four lists refer to the same
            // construct objects.
            var constructs = Enum.GetValues<MonumentDistrictConstructShapeType>().ToDictionary(shape => shape, MonumentConstruct);
            // Made with new rather than through Assets, so no file or field name fills it.
            var prefabs = new MonumentConstructPrefabs();
            foreach (string list in new[] { "woodConstructs", "stoneConstructs", "foodConstructs", "copperConstructs" })
            {
                Set(prefabs, list, constructs.Select(pair =>
                {
                    // Held as object so that Set and the final cast act on one instance, whether
                    // the entry is a class or a struct.
                    object entry = new MonumentConstructPrefabs.ConstructPrefabCollectionEntry();
                    Set(entry, "shapeType", pair.Key);
                    Set(entry, "prefab", pair.Value);
                    return (MonumentConstructPrefabs.ConstructPrefabCollectionEntry)entry;
                }).ToList());
            }

            Set(district, "constructPrefabs", prefabs);
            return district.gameObject;
        }

        private GameObject MonumentConstruct(MonumentDistrictConstructShapeType shape)
        {
            // Named Construct followed by the shape's enum name.
            MonumentConstructEntity construct = Prefab<MonumentConstructEntity>($"Construct{shape}");
            // The sprite goes on a Sprite child, and the construct root is kept as it is.
            Sprites(construct.gameObject, "Sprite");
            Set(construct, "placementOriginPoint", Child(construct.gameObject, "PlacementOrigin").transform);
            return construct.gameObject;
        }

        private GameObject MonumentPillar()
        {
            MonumentPillarEntity pillar = Prefab<MonumentPillarEntity>("MonumentPillar");
            // Two prefabs per shape, Pillar<shape>Left and Pillar<shape>Right. They live only in
            // this list and are not registered with the assets.
            Set(pillar, "prefabs", Enum.GetValues<MonumentPillarShape>().Select(shape => new MonumentPillarEntity.PillarPrefabEntry
            {
                shape = shape,
                leftFacingPrefab = Sprites(Prefab($"Pillar{shape}Left"), "Sprite"),
                rightFacingPrefab = Sprites(Prefab($"Pillar{shape}Right"), "Sprite")
            }).ToList());
            return pillar.gameObject;
        }

        private GameObject MonumentScaffold()
        {
            MonumentScaffoldEntity scaffold = Prefab<MonumentScaffoldEntity>("MonumentScaffold");
            // One prefab per variation, Scaffold<variation>, likewise held only in the list.
            Set(scaffold, "prefabs", Enum.GetValues<MonumentScaffoldVariation>().Select(variation => new MonumentScaffoldEntity.ScaffoldPrefabEntry
            {
                variation = variation,
                prefab = Sprites(Prefab($"Scaffold{variation}"), "Sprite")
            }).ToList());
            return scaffold.gameObject;
        }

        private GameObject MonumentAltar()
        {
            MonumentAltarEntity altar = Prefab<MonumentAltarEntity>("MonumentAltar");
            // Sprites returns the Altar and Pit objects themselves; their sprites sit on the
            // Sprite children under them.
            Set(altar, "altarSpriteHolder", Sprites(Child(altar.gameObject, "Altar"), "Sprite"));
            Set(altar, "pitSpriteHolder", Sprites(Child(altar.gameObject, "Pit"), "Sprite"));
            return altar.gameObject;
        }

        private GameObject MonumentCloud()
        {
            MonumentCloudEntity cloud = Prefab<MonumentCloudEntity>("MonumentCloud");
            // Three effects, each on a child named after it.
            Set(cloud, "cloudEffect", Child<VisualEffect>(cloud.gameObject, "Cloud"));
            Set(cloud, "sacrificeEffect", Child<VisualEffect>(cloud.gameObject, "Sacrifice"));
            Set(cloud, "relictEffect", Child<VisualEffect>(cloud.gameObject, "Relict"));
            return cloud.gameObject;
        }

        /// <summary>
        /// The spirits: their mist flows, their wisps come in bursts.
        /// </summary>
        private GameObject SpiritsOfTheForest()
        {
            SpiritsOfTheForestEntity spirits = Prefab<SpiritsOfTheForestEntity>("SpiritsOfTheForest");
            var wisps = Child<ParticleSystem>(spirits.gameObject, "Wisps");
            // EmissionModule is a handle: its setters change the particle system, so the local
            // copy needs no writing back.
            ParticleSystem.EmissionModule wispsEmission = wisps.emission;
            wispsEmission.rateOverTime = 0f;
            // No steady rate, just one burst of 10 particles at time 0.
            wispsEmission.SetBursts(new[] { new ParticleSystem.Burst(0f, 10f) });
            Set(spirits, "wispsParticleSystem", wisps);
            Set(spirits, "mistParticleSystem", Child<ParticleSystem>(spirits.gameObject, "Mist"));
            return spirits.gameObject;
        }

        private GameObject Tentacle<T>(string name) where T : DeathTentacleEntity
        {
            T tentacle = Prefab<T>(name);
            var line = tentacle.gameObject.AddComponent<LineRenderer>();
            // Two positions, one line segment.
            line.positionCount = 2;
            Set(tentacle, "tentacleLineRenderer", line);
            return tentacle.gameObject;
        }

        /// <summary>
        /// The world-space panel over a locked quadrant: its name, the resources to discover and the buttons.
        /// </summary>
        private GameObject UnlockQuadrantView()
        {
            UnlockQuadrantView view = Prefab<UnlockQuadrantView>("UnlockQuadrantView");
            GameObject canvas = Child(view.gameObject, "Canvas");
            // The Canvas and CanvasGroup go on the Canvas child, and the labels, image and buttons
            // are its children.
            Set(view, "canvas", canvas.AddComponent<Canvas>());
            Set(view, "canvasGroup", canvas.AddComponent<CanvasGroup>());
            Set(view, "quadrantNameLabel", Child<TextMeshProUGUI>(canvas, "QuadrantName"));
            Set(view, "discoverableResourcesLabel", Child<TextMeshProUGUI>(canvas, "DiscoverableResources"));
            Set(view, "unavailableImage", Child<Image>(canvas, "Unavailable"));
            Button unlockButton = UiButton(canvas, "UnlockButton");
            Set(view, "unlockButton", unlockButton);
            // true includes inactive children; it finds the Text child that UiButton made.
            Set(view, "unlockButtonText", unlockButton.GetComponentInChildren<TMP_Text>(true));
            Button setupOutpostButton = UiButton(canvas, "SetupOutpostButton");
            Set(view, "setupOutpostButton", setupOutpostButton);
            Set(view, "setupOutpostButtonText", setupOutpostButton.GetComponentInChildren<TMP_Text>(true));
            return view.gameObject;
        }

        private static Button UiButton(GameObject parent, string name)
        {
            GameObject buttonObject = Child(parent, name);
            var button = buttonObject.AddComponent<Button>();
            // The button's own Image serves as its target graphic.
            button.targetGraphic = buttonObject.AddComponent<Image>();
            Child<TextMeshProUGUI>(buttonObject, "Text");
            return button;
        }

        /// <summary>
        /// The stage of a background: the places of the agents shown on it.
        /// </summary>
        private GameObject AgentsStage(string name)
        {
            // Named AgentsStage plus the background, such as AgentsStageHome, which is registered
            // under home.
            AgentsStageView stage = Prefab<AgentsStageView>($"AgentsStage{name}");
            GameObject agents = Child(stage.gameObject, "Agents");
            for (int i = 0; i < AgentsStageSlots; i++)
            {
                // x = i − 2.5 for six places: Agent1 at −2.5 and Agent6 at 2.5, one unit apart and
                // centred on the stage.
                Child(agents, $"Agent{i + 1}").transform.localPosition = new Vector3(i - (AgentsStageSlots - 1) / 2f, 0f, 0f);
            }

            Set(stage, "agentsParent", agents);
            return stage.gameObject;
        }

        private T Prefab<T>(string name) where T : MonoBehaviour
        {
            // The component is added and filled in one step, before the caller adds children or
            // sets fields.
            return _assets.Add<T>(Prefab(name));
        }

        private static GameObject Prefab(string name)
        {
            return GameObject.CreatePrefab(name);
        }

        private GameObject Particles<T>(string name, string field) where T : MonoBehaviour
        {
            T entity = Prefab<T>(name);
            // The ParticleSystem goes on the entity's own object and is set after the entity was
            // filled.
            Set(entity, field, entity.gameObject.AddComponent<ParticleSystem>());
            return entity.gameObject;
        }

        private static GameObject Effect(GameObject gameObject)
        {
            gameObject.AddComponent<VisualEffect>();
            return gameObject;
        }

        internal static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            // false keeps the default local transform, so the child sits at its parent's origin.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        internal static T Child<T>(GameObject parent, string name) where T : Component
        {
            // Returns the new component, not the child object.
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>
        /// A sprite renderer on the object, or on a child of that name, with blank art.
        /// </summary>
        private static GameObject Sprites(GameObject gameObject, string child = null)
        {
            // With a child name the renderer goes on a new child. Either way the object passed in
            // is returned, and the sprite takes that object's name.
            GameObject holder = child == null ? gameObject : Child(gameObject, child);
            holder.AddComponent<SpriteRenderer>().sprite = new Sprite { name = gameObject.name };
            return gameObject;
        }

        private static Animator Animated(GameObject gameObject)
        {
            var animator = gameObject.AddComponent<Animator>();
            // The controller is named after the object it animates.
            animator.runtimeAnimatorController = new RuntimeAnimatorController { name = gameObject.name };
            return animator;
        }

        /// <summary>
        /// What the pointer hits over a world object: its tile's hexagon, or a part of it (a member is half as wide).
        /// </summary>
        private static void Collider(GameObject gameObject, float size = 1f)
        {
            // Each corner's x and z become the point's x and y, times size. The collider goes on a
            // Collider child, not on the object itself.
            Child<PolygonCollider2D>(gameObject, "Collider").points =
                PositionConstants.Corners.All.Select(corner => new Vector2(corner.x, corner.z) * size).ToArray();
        }
    }
}
