/*
 * Connects the game to the Steamworks API. SteamManagerLoader starts Steam and records the result
 * in IsInitialized. The language lookup, the store overlay and the achievement repository each
 * check that flag before calling Steam, so on builds for another platform or after a failed start
 * they return null or false and change nothing. EnsureIsInitializedAsync therefore has to run
 * before the others, or they behave as if Steam were absent. The platform service reaches the
 * store overlay through the friends service, and the achievement repository stores the stats after
 * each change Steam accepts.
 */
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Achievements;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util.Logging;
using Steamworks;

namespace RALVALOR.Core.DistributionPlatform.Steam
{
    /// <summary>
    /// Starts the Steam API once, when the build is distributed on Steam.
    /// </summary>
    public static class SteamManagerLoader
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(SteamManagerLoader));

        /// <summary>
        /// The other Steam classes here use this as their guard; it stays false on non-Steam builds
        /// and after a failed start.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        public static UniTask EnsureIsInitializedAsync()
        {
            // After a success this check skips Init, so Steam starts only once; after a failure
            // the next call tries again.
            if (!IsInitialized && IDistributionPlatformService.DistributionPlatform == GameDistributionPlatform.Steam)
            {
                IsInitialized = SteamAPI.Init();
                if (!IsInitialized)
                {
                    Logger.LogWarning("Steam API could not be initialized: Steam features are off");
                }
            }

            // The work is synchronous, so the returned task is already complete.
            return UniTask.CompletedTask;
        }
    }

    public class SteamAppsService
    {
        /// <summary>
        /// The game language the player chose in Steam, if Steam runs and it is one the game knows.
        /// </summary>
        public static Language? CurrentGameLanguage => SteamManagerLoader.IsInitialized
            ? SteamApps.GetCurrentGameLanguage() switch
            {
                "english" => Language.English,
                "french" => Language.French,
                "german" => Language.German,
                "spanish" => Language.Spanish,
                "schinese" => Language.SimplifiedChinese,
                "japanese" => Language.Japanese,
                _ => null
            }
            : null;
    }

    public class SteamFriendsService
    {
        public void ActivateGameOverlayToStore()
        {
            if (SteamManagerLoader.IsInitialized)
            {
                // Opens the store page of the running app's own id, with no extra store flags.
                SteamFriends.ActivateGameOverlayToStore(SteamUtils.GetAppID(), EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
            }
        }
    }

    public class SteamDistributionPlatformService : IDistributionPlatformService
    {
        private readonly SteamFriendsService _steamFriendsService;

        public SteamDistributionPlatformService(SteamFriendsService steamFriendsService)
        {
            _steamFriendsService = steamFriendsService;
        }

        public void ActivateFullVersionOverlayToStore()
        {
            _steamFriendsService.ActivateGameOverlayToStore();
        }
    }

    /// <summary>
    /// The achievements as Steam keeps them.
    /// </summary>
    public class SteamAchievementRepository : IAchievementRepository
    {
        public bool IsUnlocked(AchievementId id)
        {
            // A failed read counts as locked, as does any achievement while Steam isn't running;
            // the id's string form is the name Steam looks up.
            return SteamManagerLoader.IsInitialized && SteamUserStats.GetAchievement(id.ToString(), out bool achieved) && achieved;
        }

        public void Unlock(AchievementId id)
        {
            if (SteamManagerLoader.IsInitialized && SteamUserStats.SetAchievement(id.ToString()))
            {
                // StoreStats runs only when Steam accepted the change, and it sends the new state
                // to Steam's servers.
                SteamUserStats.StoreStats();
            }
        }

        public void Clear(AchievementId id)
        {
            if (SteamManagerLoader.IsInitialized && SteamUserStats.ClearAchievement(id.ToString()))
            {
                SteamUserStats.StoreStats();
            }
        }
    }
}
