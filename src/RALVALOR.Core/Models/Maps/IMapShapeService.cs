/*
 * Gives access to the map's shape as an IMapShape.
 */
using RALVALOR.Core.Maps.Shapes;

namespace RALVALOR.Core.Models.Maps
{
    public interface IMapShapeService
    {
        IMapShape Shape { get; }
    }
}
