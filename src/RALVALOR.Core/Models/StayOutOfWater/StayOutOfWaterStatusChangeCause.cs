namespace RALVALOR.Core.Models.StayOutOfWater
{
    /// <summary>
    /// What changed the stay-out-of-water status: the player's toggle or the water.
    /// </summary>
    public enum StayOutOfWaterStatusChangeCause
    {
        Toggled,
        WaterLevelChanged
    }

    public static class StayOutOfWaterStatusChangeCauseExtensions
    {
        /// <summary>
        /// The stay-out-of-water sound follows the water, not the player's toggle.
        /// </summary>
        public static bool PlayStayOutOfWaterSound(this StayOutOfWaterStatusChangeCause cause)
        {
            return cause == StayOutOfWaterStatusChangeCause.WaterLevelChanged;
        }
    }
}
