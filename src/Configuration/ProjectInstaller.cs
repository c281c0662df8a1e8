/*
 * Zenject installer that binds the application-wide services shared across scenes: startup
 * initializers, scene loading and UI, localization, user, crash reporting and telemetry services,
 * file system and save-game storage, cursor and visual effects, achievements and settings. Some
 * choices are fixed at install time. Whether the localizer is wrapped for pseudo-localization
 * depends on the locale selected at that moment. Single plain values, such as the persistent data
 * path and the pretty-save flag, are passed to one consumer each through conditional bindings.
 */
using RALVALOR.Core;
using RALVALOR.Core.Achievements;
using RALVALOR.Core.Achievements.Unlocking.Definitions;
using RALVALOR.Core.BuildInfo;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Persistence.Autosave;
using RALVALOR.Core.Persistence.Versioning;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Telemetry;
using RALVALOR.Core.UI;
using RALVALOR.Core.Users;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.CrashReporting;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Cheats;
using RALVALOR.Game.FX;
using RALVALOR.Game.FX.VisualEffects;
using RALVALOR.Game.Loading;
using RALVALOR.Game.Localization;
using RALVALOR.Game.Settings;
using UnityEngine;
using UnityEngine.Localization.Pseudo;
using UnityEngine.Localization.Settings;
using Zenject;

namespace RALVALOR.Game.Configuration
{
    public class ProjectInstaller : MonoInstaller
    {
        [SerializeField] private CheatSaveGames cheatSaveGames;

        [SerializeField] private ScriptableAchievementDefinitions achievements;

        [SerializeField] private GameObject cursorEffectPrefab;

        public override void InstallBindings()
        {
            // Version number validation runs first, before any binding is registered.
            VersionNumberExtensions.Validate();
            Container.BindInterfacesAndSelfTo<FrameRateInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<BuildInfoLoader>().AsSingle();
            Container.BindInterfacesAndSelfTo<UnityMainThreadHolder>().AsSingle();
            Container.BindInterfacesAndSelfTo<DOTweenInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<ProjectDisposable>().AsSingle();
            Container.BindInterfacesAndSelfTo<CursorInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<SceneLoader>().AsSingle();
            Container.BindInterfacesAndSelfTo<UIService>().AsSingle();
            Container.BindInterfacesAndSelfTo<LocalizationManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<LanguageSettingsServiceInstanceHolder>().AsSingle();
            // The container does not construct this service; it binds the object that the holder's
            // static Instance returns at install time.
            Container.BindInterfacesAndSelfTo<LanguageSettingsService>().FromInstance(LanguageSettingsServiceInstanceHolder.Instance).AsSingle();
            // Checked once during install: when a pseudo-locale is selected, every resolved
            // ILocalizer is wrapped by the decorator, and switching locale later does not change
            // this binding.
            if (LocalizationSettings.SelectedLocale is PseudoLocale)
            {
                Container.Decorate<Core.Localization.ILocalizer>().With<PseudoLocaleLocalizationManagerDecorator>();
            }
            Container.BindInterfacesAndSelfTo<Core.Localization.LocalizerInstanceHolder>().AsSingle();
            Container.BindInterfacesAndSelfTo<PlayerPrefsRepository>().AsSingle();
            Container.BindInterfacesAndSelfTo<UserService>().AsSingle();
            Container.BindInterfacesAndSelfTo<SentryInitializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<AccelByteTelemetryService>().AsSingle();
            Container.BindInterfacesAndSelfTo<AccelByteSdkWrapper>().AsSingle();

            // File System
            Container.Bind<string>().FromInstance(Application.persistentDataPath).WhenInjectedInto<FileSystem>();
            Container.BindInterfacesAndSelfTo<FileSystem>().AsSingle();

            // Save game
            Container.Bind<bool>().FromInstance(GameSettings.PrettySaveGameFormat).WhenInjectedInto<FileSystemSaveGameStorage>();
            Container.BindInterfacesAndSelfTo<FileSystemSaveGameStorage>().AsSingle();
            Container.BindInterfacesAndSelfTo<SaveGameService>().AsSingle();
            Container.BindInterfacesAndSelfTo<AsyncLoadingService>().AsSingle();
            Container.BindInterfacesAndSelfTo<CheatSaveGames>().FromInstance(cheatSaveGames).AsSingle();

            // FX
            Container.BindInterfacesAndSelfTo<CursorEffectEntity>().FromComponentInNewPrefab(cursorEffectPrefab).AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<VisualEffectFactories>().AsSingle().NonLazy();
            
            // Distribution Platform
            DistributionPlatformInstaller.Install(Container);

            // Achievements
            Container.Bind<System.Collections.Generic.IList<IAchievementDefinition>>().FromInstance(achievements.Definitions).AsSingle();
            Container.BindInterfacesAndSelfTo<AchievementService>().AsSingle();

            // Settings
            Container.BindInterfacesAndSelfTo<ScreenResolutionService>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AutoSaveOptionRepository>().AsSingle().NonLazy();
        }
    }
}
