using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Models.Water
{
    /// <summary>
    /// Which way the water levels of the map went.
    /// </summary>
    public enum WaterLevelChangeMode
    {
        Raised,
        Lowered
    }

    public static class WaterLevelChangeModeExtensions
    {
        /// <summary>
        /// The sound of the change: rising water warns the tribe to stay out of it.
        /// </summary>
        public static FabricEventName? ToFabricEventName(this WaterLevelChangeMode mode)
        {
            return mode == WaterLevelChangeMode.Raised ? FabricEventName.SFX_StayOutOfWater : null;
        }
    }
}
