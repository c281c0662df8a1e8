namespace RALVALOR.Core.Maps
{
    public class MapConfiguration
    {
    }
}
