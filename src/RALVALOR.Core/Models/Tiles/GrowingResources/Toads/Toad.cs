/*
 * A toad known by its index on the tile; it adds nothing to its generic base.
 */
namespace RALVALOR.Core.Models.Tiles.GrowingResources.Toads
{
    public class Toad : GrowingResource<Toad>
    {
        public Toad(int index) : base(index)
        {
        }
    }
}
