using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles.GrowingResources.Forest
{
    public class Tree : IGrowingResource<Tree>
    {
    }
}
