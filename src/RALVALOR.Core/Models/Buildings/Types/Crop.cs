using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A crop of a crop field.
    /// </summary>
    public class Crop : GrowingResource<Crop>
    {
        public Crop(int index) : base(index)
        {
        }
    }
}
