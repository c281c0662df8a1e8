/*
 * Feeds Fabric real seconds since startup, which Unity's time scale does not affect.
 */
using UnityEngine;

namespace RALVALOR.Game.Audio.Fabric {
    public class CustomFabricTimer : global::Fabric.ICustomTimer {
        public float Get() {
            return Time.realtimeSinceStartup;
        }
    }
}
