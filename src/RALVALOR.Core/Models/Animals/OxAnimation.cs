using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Models.Animals
{
    /// <summary>
    /// The animations of the ox that pulls a caravan.
    /// </summary>
    public enum OxAnimation
    {
        Stand,
        Walk
    }

    public static class OxAnimationExtensions
    {
        /// <summary>
        /// The value of a moving-or-stopped switch of the ox's sounds.
        /// </summary>
        public static string GetFabricSwitchValue(this OxAnimation value, FabricSwitchName switchName)
        {
            return value == OxAnimation.Walk ? "MOVING" : "STOPPED";
        }
    }
}
