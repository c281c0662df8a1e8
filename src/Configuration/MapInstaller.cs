/*
 * Scene-level Zenject installer that turns the serialized configuration assets into container
 * bindings for the map scene. InstallBindings first runs the shared Util and Model installers. It
 * then copies the modifier, balancing, map generator and map configuration assets with Instantiate
 * and binds the copies' data, so changes made at runtime land on the copies rather than on the
 * project assets. Most other definition sets are bound straight from their assets. It also
 * registers the map types behind the IMap factory, the seed for RandomService, the world manager
 * and the main-scene audio services.
 */
using System.Collections.Generic;
using RALVALOR.Core.Achievements;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Balancings.Messages;
using RALVALOR.Core.Balancings.Messages.Events;
using RALVALOR.Core.Installers;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Maps.Generators.Parameters;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.CutScenes.Intro.Subtitles;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.Graphics.Profiles;
using RALVALOR.Core.Models.InnerConflict.Definitions;
using RALVALOR.Core.Models.Journeys.Events.Categories;
using RALVALOR.Core.Models.Journeys.Events.Options.Conditions;
using RALVALOR.Core.Models.Journeys.Perks;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Philosophies.Definitions;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.StartingChoices.Options;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Models.Tutorials.Definitions;
using RALVALOR.Core.Telemetry;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Game.Audio.Music;
using RALVALOR.Game.Audio.SFX;
using RALVALOR.Game.Audio.UI;
using RALVALOR.Game.Configuration.Scriptables;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Configuration
{
    public class MapInstaller : MonoInstaller
    {
        /// <summary>
        /// Injected only into RandomService; the WhenInjectedInto condition keeps this plain string
        /// from satisfying any other string dependency in the container.
        /// </summary>
        [SerializeField] private string seed;
        /// <summary>
        /// Assigned in the inspector and read once during InstallBindings; only some of these
        /// assets are cloned before their data is bound.
        /// </summary>
        [SerializeField] private ScriptableBalancing balancing;
        [SerializeField] private ScriptableModifiers modifiers;
        [SerializeField] private ScriptableBuildingUpgrades buildingUpgrades;
        [SerializeField] private ScriptableSpiritualUpgrades spiritualUpgrades;
        [SerializeField] private ScriptablePhilosophies philosophies;
        [SerializeField] private ScriptableMedicineEffects medicineEffects;
        [SerializeField] private ScriptableGraphics graphics;
        [SerializeField] private ScriptableGraphicsProfiles graphicsProfiles;
        [SerializeField] private ScriptablePerks perks;
        [SerializeField] private ScriptableEvents events;
        [SerializeField] private ScriptableJourneyEventCategories journeyEventCategories;
        [SerializeField] private ScriptableJourneyEventOptionConditions journeyEventOptionConditions;
        [SerializeField] private ScriptableJourneyItems journeyItems;
        [SerializeField] private ScriptableNotifications notifications;
        [SerializeField] private ScriptableDisasters disasters;
        [SerializeField] private ScriptableTutorials tutorials;
        [SerializeField] private ScriptableMap mapConfiguration;
        [SerializeField] private ScriptableMapGenerator mapGenerator;
        [SerializeField] private ScriptableInnerConflicts innerConflicts;
        [SerializeField] private ScriptableStartingChoiceOptionDefinitions startingChoiceOptions;
        [SerializeField] private ScriptableIntroCutSceneSubtitles introCutSceneSubtitles;

        /// <summary>
        /// Order matters where later bindings read values made by earlier steps: the balancing copy
        /// created here is also the source of the events and basic-traits bindings further down.
        /// </summary>
        public override void InstallBindings()
        {
            // Core
            UtilInstaller.Install(Container);
            ModelInstaller.Install(Container);
            
            // Modifiers
            var modifiersInstance = Instantiate(modifiers);
            // Both the cloned asset and its Modifiers data are bound, so consumers of either one
            // reach the same copy.
            Container.Bind<ScriptableModifiers>().FromInstance(modifiersInstance).AsSingle();
            Container.BindInterfacesAndSelfTo<Modifiers>().FromInstance(modifiersInstance.Modifiers).AsSingle();
            
            // Balancing
            var balancingInstance = Instantiate(balancing);
            Container.Bind<ScriptableBalancing>().FromInstance(balancingInstance).AsSingle();
            // Balancing is also exposed through its interfaces; the same copy later supplies
            // IEventsBalancing and BasicTraitsBalancing.
            Container.BindInterfacesAndSelfTo<Balancing>().FromInstance(balancingInstance.Balancing).AsSingle();

            // Map
            var mapGeneratorInstance = Instantiate(mapGenerator);
            // Only the generator's Parameter is bound; the cloned ScriptableMapGenerator itself is
            // not registered.
            Container.Bind<MapGeneratorParameter>().FromInstance(mapGeneratorInstance.Parameter).AsSingle();
            // Perk definitions come from the serialized asset itself, not from an Instantiate
            // copy.
            Container.Bind<PerkDefinitions>().FromInstance(perks.Perks).AsSingle();
            
            var mapConfigurationInstance = Instantiate(mapConfiguration);
            Container.BindInterfacesAndSelfTo<MapConfiguration>().FromInstance(mapConfigurationInstance.Map).AsSingle();
            // MapTypeFactory is invoked once because of AsSingle, so every consumer of IMap shares
            // whichever map the factory returns.
            Container.Bind<IMap>().FromFactory<MapTypeFactory>().AsSingle();
            // The concrete map types are bound lazily, so none of them is constructed until
            // something resolves it.
            Container.Bind<PlaygroundMap>().AsSingle().Lazy();
            Container.Bind<GameplayMap>().To<GameplayMap>().AsSingle().Lazy();
            Container.Bind<LateGameMap>().To<LateGameMap>().AsSingle().Lazy();
            Container.Bind<BalancingMap>().To<BalancingMap>().AsSingle().Lazy();
            Container.Bind<GeneratedMap>().To<GeneratedMap>().AsSingle().Lazy();
            
            // Balancing
            Container.Bind<IEventsBalancing>().FromInstance(balancingInstance.Balancing.Events).AsSingle();
            // Bound without AsSingle; because it is FromInstance, every resolve still returns this
            // same object.
            Container.Bind<BasicTraitsBalancing>().FromInstance(balancingInstance.Balancing.BasicTraits);
            // Upgrade nodes and tiers are read from the serialized buildingUpgrades asset, not
            // from a copy.
            Container.Bind<IList<IBuildingUpgradeDefinition>>().FromInstance(buildingUpgrades.BuildingUpgrades.Nodes);
            Container.Bind<IList<ITierDefinition>>().FromInstance(buildingUpgrades.Tiers);

            // The trees dictionary and the whole SpiritualUpgrades object are bound separately,
            // both read from the same asset.
            Container.Bind<IDictionary<SpiritualUpgradeTreeType, SpiritualUpgradesTree>>().FromInstance(spiritualUpgrades.SpiritualUpgrades.Trees).AsSingle();
            Container.Bind<SpiritualUpgrades>().FromInstance(spiritualUpgrades.SpiritualUpgrades);

            Container.Bind<IList<IPhilosophyDefinition>>().FromInstance(philosophies.Philosophies.Definitions);
            Container.Bind<MedicineEffectDefinitions>().FromInstance(medicineEffects.Effects);

            Container.BindInterfacesAndSelfTo<Graphics>().FromInstance(graphics.Graphics).AsSingle();
            Container.Bind<GraphicsProfilesData>().FromInstance(graphicsProfiles.GraphicsProfiles).AsSingle();

            // Requests for IList<IEventDefinition> receive only EnabledEvents, while
            // EventDefinitions gives the object that holds them.
            Container.Bind<IList<IEventDefinition>>().FromInstance(events.Events.EnabledEvents).AsSingle();
            Container.Bind<EventDefinitions>().FromInstance(events.Events).AsSingle();
            Container.Bind<JourneyEventCategories>().FromInstance(journeyEventCategories.EventCategories).AsSingle();
            Container.Bind<IList<IJourneyItemPerkDefinition>>().FromInstance(journeyItems.JourneyItems.Definitions).AsSingle();
            Container.BindInterfacesAndSelfTo<JourneyEventOptionConditions>().FromInstance(journeyEventOptionConditions.OptionConditions).AsSingle();
            Container.Bind<IList<INotificationDefinition>>().FromInstance(notifications.Notifications.Instances).AsSingle();
            Container.Bind<DisasterDefinitions>().FromInstance(disasters.Disasters).AsSingle();
            Container.Bind<IList<ITutorialDefinition>>().FromInstance(tutorials.Tutorials.Instances).AsSingle();

            // Seed
            Container.Bind<string>().FromInstance(seed).WhenInjectedInto<RandomService>();
            
            // WorldManager is added as a component on the context's root GameObject rather than
            // created as a plain object, so it lives with that GameObject.
            Container.BindInterfacesAndSelfTo<WorldManager>().FromNewComponentOnRoot().AsSingle();
            
            Container.BindInterfacesAndSelfTo<MainSceneUISoundManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<MainSceneSfxManager>().AsSingle();
            // NonLazy forces the music director to be created during install even if nothing
            // injects it; it sits on its own new GameObject.
            Container.BindInterfacesAndSelfTo<MainSceneMusicDirector>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<MainSceneMusicManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<CurrentViewAudioManager>().AsSingle();

            Container.Bind<WorldTask>().AsSingle();
            
            // BindInterfacesTo exposes the conflict definitions only through their interfaces;
            // resolving the ConflictDefinitions class itself finds no binding here.
            Container.BindInterfacesTo<ConflictDefinitions>().FromInstance(innerConflicts.Definitions).AsSingle();
            
            Container.BindInterfacesAndSelfTo<StartingChoiceOptionDefinitions>().FromInstance(startingChoiceOptions.Definitions).AsSingle();
            
            Container.BindInterfacesAndSelfTo<IntroCutSceneSubtitles>().FromInstance(introCutSceneSubtitles.Subtitles).AsSingle();
        }
    }
}
