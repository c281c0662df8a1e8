using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles.GrowingResources.Poppies
{
    public class Poppy : IGrowingResource<Poppy>
    {
    }
}
