/*
 * One tree of a forest tile: a growing resource kept at its place index.
 */
namespace RALVALOR.Core.Models.Tiles.GrowingResources.Forest
{
    public class Tree : GrowingResource<Tree>
    {
        public Tree(int index) : base(index)
        {
        }
    }
}
