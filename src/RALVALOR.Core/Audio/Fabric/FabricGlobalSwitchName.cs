namespace RALVALOR.Core.Audio.Fabric
{
    /// <summary>
    /// The global switches of the Fabric audio project; the name of a value is the name of its switch.
    /// </summary>
    public enum FabricGlobalSwitchName
    {
        AGENT_DANGER,
        AgentInDanger__BOOLean,
        AvoiderStrategyMusicState,
        CATACLYSM,
        CurrentView__AudioPrioritySwitch,
        DayNight_State,
        ECLIPSE,
        EVENT_OVERRIDE,
        FLOOD,
        Final_Turmoil_Check,
        GAME_STATE,
        INNER_CONFLICT,
        LOCUSTS,
        LOCUST_SWARM,
        PANIC,
        PopulationInTurmoil__BOOLean,
        RAIN,
        RIOT,
        TIME_OF_DAY,
        Turmoil_Final_Check_BOOLean,
        VIEW,
        blizzard_is_active,
        currentScene,
        danger__bOOLean,
        fire_is_active,
        hasLocurPerk,
        hasThukPerk,
        innerConflictInProgress,
        isDrought,
        isFlood,
        isHarvesting,
        isLocustSwarm,
        isUnderAttack,
        locationThukSaplingField,
        riot_is_active,
        storm_is_active,
        timeOfDay
    }

    public static class FabricGlobalSwitchNameExtensions
    {
        /// <summary>
        /// The name of the value in the Fabric audio project.
        /// </summary>
        public static string ToFabricName(this FabricGlobalSwitchName value)
        {
            return value.ToString();
        }
    }
}
