using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles.GrowingResources.Mushrooms
{
    public class Mushroom : IGrowingResource<Mushroom>
    {
    }
}
