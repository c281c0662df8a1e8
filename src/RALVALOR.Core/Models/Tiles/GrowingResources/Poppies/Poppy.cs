/*
 * A poppy known by its index on the tile; it adds nothing to its generic base.
 */
namespace RALVALOR.Core.Models.Tiles.GrowingResources.Poppies
{
    public class Poppy : GrowingResource<Poppy>
    {
        public Poppy(int index) : base(index)
        {
        }
    }
}
