using RALVALOR.Core.DistributionPlatform.Steam;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.DistributionPlatform
{
    public enum GameDistributionPlatform
    {
        None,
        Steam
    }

    public interface IDistributionPlatformService
    {
        /// <summary>
        /// The platform this build is distributed on.
        /// </summary>
        static GameDistributionPlatform DistributionPlatform => GameSettings.DistributionPlatform;

        /// <summary>
        /// The language the player chose on the distribution platform, if it tells one.
        /// </summary>
        static Language? Language => DistributionPlatform == GameDistributionPlatform.Steam ? SteamAppsService.CurrentGameLanguage : null;

        void ActivateFullVersionOverlayToStore();
    }
}
