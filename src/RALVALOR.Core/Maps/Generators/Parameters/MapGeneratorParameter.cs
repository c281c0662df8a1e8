namespace RALVALOR.Core.Maps.Generators.Parameters
{
    public class MapGeneratorParameter
    {
    }
}
