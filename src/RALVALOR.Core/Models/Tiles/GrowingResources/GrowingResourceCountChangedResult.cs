/*
 * The count of a tile's growing resources before and after a harvest or a regrowth.
 */
namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    public class GrowingResourceCountChangedResult
    {
        public GrowingResourceCountChangedResult(int oldCount, int newCount)
        {
            OldCount = oldCount;
            NewCount = newCount;
        }

        public int OldCount { get; }

        public int NewCount { get; }
    }
}
