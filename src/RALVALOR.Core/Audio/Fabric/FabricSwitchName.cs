namespace RALVALOR.Core.Audio.Fabric
{
    /// <summary>
    /// The switches that Fabric events of a game object are set by; the name of a value is the name of its switch.
    /// </summary>
    public enum FabricSwitchName
    {
        Building_Active_State,
        DeathType,
        Gender,
        MOVING_STOPPED,
        MOVING_STOPPED_ID,
        SurfaceType,
        VISITED,
        WalkingSurface
    }
}
