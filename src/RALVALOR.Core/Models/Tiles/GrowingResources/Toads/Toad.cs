using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles.GrowingResources.Toads
{
    public class Toad : IGrowingResource<Toad>
    {
    }
}
