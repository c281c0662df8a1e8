using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Audio.Fabric
{
    public static class SuccessStatusFabricExtensions
    {
        /// <summary>
        /// The sound of the run's end: a stinger when the tribe was lost, none when the player ended it.
        /// </summary>
        public static FabricEventName? ToFabricEventName(this SuccessStatus value)
        {
            return value == SuccessStatus.Defeat ? FabricEventName.disaster_stinger_MUSIC_PLAY : null;
        }
    }
}
