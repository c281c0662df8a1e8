// Stand-in for Steamworks.NET (the Steam client API): no Steam client runs here, so the API does not start,
// and every answer is that of a player who has not bought or started the game through Steam. See README.md.
namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>No Steam client runs on this machine: the API never starts.</summary>
        public static bool Init()
        {
            return false;
        }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage()
        {
            return string.Empty;
        }
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None
    }

    public struct AppId_t
    {
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return default;
        }
    }

    public static class SteamFriends
    {
        /// <summary>There is no overlay without the Steam client.</summary>
        public static void ActivateGameOverlayToStore(AppId_t appId, EOverlayToStoreFlag flag)
        {
        }
    }

    public static class SteamUserStats
    {
        /// <summary>Not owned through Steam: no achievement is held, none can be set.</summary>
        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = false;
            return false;
        }

        public static bool SetAchievement(string name)
        {
            return false;
        }

        public static bool ClearAchievement(string name)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }
}
