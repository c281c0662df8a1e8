/*
 * Wraps a construct's shape type; ToConstruct makes a new one for each construct it places.
 */
namespace RALVALOR.Core.Models.Monument.Districts.Constructs
{
    public class MonumentDistrictConstructShape
    {
        public MonumentDistrictConstructShape(MonumentDistrictConstructShapeType type)
        {
            Type = type;
        }

        public MonumentDistrictConstructShapeType Type { get; }
    }
}
