namespace RALVALOR.Core.Models.Monument.Districts.Constructs
{
    public class MonumentDistrictConstructShapeType
    {
    }
}
