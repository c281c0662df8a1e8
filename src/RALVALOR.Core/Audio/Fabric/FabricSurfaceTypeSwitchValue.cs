namespace RALVALOR.Core.Audio.Fabric
{
    /// <summary>
    /// The values of the surface type switch (<see cref="FabricSwitchName.SurfaceType"/>): what the ground sounds like.
    /// </summary>
    public enum FabricSurfaceTypeSwitchValue
    {
        Plain,
        Forest,
        Rock,
        PoppyField,
        ToadPond,
        MushroomSwamp,
        CopperOre,
        Crystal,
        Water
    }
}
