namespace RALVALOR.Core.Audio.Fabric
{
    public class FabricSurfaceTypeSwitchValue
    {
    }
}
