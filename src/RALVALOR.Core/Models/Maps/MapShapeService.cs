/*
 * Builds one map shape from the given map's tiles and keeps it.
 */
using RALVALOR.Core.Maps.Shapes;

namespace RALVALOR.Core.Models.Maps
{
    public class MapShapeService : IMapShapeService
    {
        public MapShapeService(IMap map)
        {
            Shape = new MapShape(map.Tiles);
        }

        public IMapShape Shape { get; }
    }
}
