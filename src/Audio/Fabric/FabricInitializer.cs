/*
 * On Zenject initialization, sets CustomFabricTimer as Fabric's global custom timer.
 */
using Zenject;
using Fabric;

namespace RALVALOR.Game.Audio.Fabric {
    public class FabricInitializer : IInitializable {
        public void Initialize() {
            FabricTimer.customTimer = new CustomFabricTimer();
        }
    }
}
