/*
 * Awaits, one after another in this fixed order, the setup of the Fabric audio scene, the Steam
 * manager and the localization manager; each scene loader awaits this before running its scene
 * context.
 */
using Cysharp.Threading.Tasks;
using RALVALOR.Core.DistributionPlatform.Steam;
using RALVALOR.Game.Localization;

namespace RALVALOR.Game.Scenes
{
    public class AsyncDependencies
    {
        public static async UniTask EnsureAllAreInitialized()
        {
            await FabricSubSceneLoader.EnsureIsLoadedAsync();
            await SteamManagerLoader.EnsureIsInitializedAsync();
            await LocalizationManager.EnsureIsLoadedAsync();
        }
    }
}
