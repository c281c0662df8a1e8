/*
 * A mushroom known by its index on the tile; it adds nothing to its generic base.
 */
namespace RALVALOR.Core.Models.Tiles.GrowingResources.Mushrooms
{
    public class Mushroom : GrowingResource<Mushroom>
    {
        public Mushroom(int index) : base(index)
        {
        }
    }
}
