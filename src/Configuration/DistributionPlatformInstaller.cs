/*
 * Picks which distribution-platform services to register from the static
 * IDistributionPlatformService.DistributionPlatform value, logging the choice first. With no
 * platform it binds placeholder service and achievement implementations. For Steam it binds
 * friends, apps, platform and achievement services, each as a singleton under its interfaces and
 * its own type.
 */
using System;
using RALVALOR.Core;
using RALVALOR.Core.DistributionPlatform;
using RALVALOR.Core.DistributionPlatform.None;
using RALVALOR.Core.DistributionPlatform.Steam;
using RALVALOR.Core.Util.Logging;
using Zenject;

namespace RALVALOR.Game.Configuration
{
    public class DistributionPlatformInstaller : Installer<DistributionPlatformInstaller>
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(DistributionPlatformInstaller));

        public override void InstallBindings()
        {
            var distributionPlatform = IDistributionPlatformService.DistributionPlatform;

            Logger.LogInfo($"Setting up distribution platform '{distributionPlatform}'");

            switch (distributionPlatform)
            {
                // There are two bindings here against four for Steam, so the friends and apps
                // services are not bound by this installer without Steam.
                case GameDistributionPlatform.None:
                    Container.BindInterfacesAndSelfTo<NoneDistributionPlatformService>().AsSingle();
                    Container.BindInterfacesAndSelfTo<NoneAchievementRepository>().AsSingle();
                    break;
                case GameDistributionPlatform.Steam:
                    Container.BindInterfacesAndSelfTo<SteamFriendsService>().AsSingle();
                    Container.BindInterfacesAndSelfTo<SteamAppsService>().AsSingle();
                    Container.BindInterfacesAndSelfTo<SteamDistributionPlatformService>().AsSingle();
                    Container.BindInterfacesAndSelfTo<SteamAchievementRepository>().AsSingle();
                    break;
                default:
                    // Any other enum value stops installation with an exception rather than
                    // leaving the platform interfaces unbound.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
