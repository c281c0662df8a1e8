namespace RALVALOR.Core.Audio.Fabric
{
    /// <summary>
    /// The global parameters of the Fabric audio project; the name of a value is the name of its parameter.
    /// </summary>
    public enum FabricGlobalParameterName
    {
        COHESION,
        CameraZoom,
        DISCONTENT,
        Dourness,
        FEAR,
        ZOOM,
        agentsInDanger,
        rpmCohesion,
        rpmDiscontent,
        rpmFear
    }

    public static class FabricGlobalParameterNameExtensions
    {
        /// <summary>
        /// The name of the value in the Fabric audio project.
        /// </summary>
        public static string ToFabricName(this FabricGlobalParameterName value)
        {
            return value.ToString();
        }
    }
}
