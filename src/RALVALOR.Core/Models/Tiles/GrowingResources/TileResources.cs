using RALVALOR.Core.Models.Tiles.GrowingResources.Forest;
using RALVALOR.Core.Models.Tiles.GrowingResources.Mushrooms;
using RALVALOR.Core.Models.Tiles.GrowingResources.Poppies;
using RALVALOR.Core.Models.Tiles.GrowingResources.Toads;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// What grows on a tile: trees in a forest, mushrooms in a swamp, poppies in a field, toads in a pond; the other
    /// kinds stay empty.
    /// </summary>
    public class TileResources
    {
        private static readonly GrowingResourceBalancing None = new(0, 0);

        public TileResources(TileType type, GrowingResourcesBalancing balancing)
        {
            Trees = new GrowingResources<Tree>(type == TileType.Forest ? balancing.Trees : None, index => new Tree(index));
            Mushrooms = new GrowingResources<Mushroom>(type == TileType.MushroomSwamp ? balancing.Mushrooms : None, index => new Mushroom(index));
            Poppies = new GrowingResources<Poppy>(type == TileType.PoppyField ? balancing.Poppies : None, index => new Poppy(index));
            Toads = new GrowingResources<Toad>(type == TileType.ToadPond ? balancing.Toads : None, index => new Toad(index));
        }

        public GrowingResources<Tree> Trees { get; }

        public GrowingResources<Mushroom> Mushrooms { get; }

        public GrowingResources<Poppy> Poppies { get; }

        public GrowingResources<Toad> Toads { get; }

        /// <summary>
        /// How many grow on the tile now, of its one kind.
        /// </summary>
        public int Count => Trees.Count + Mushrooms.Count + Poppies.Count + Toads.Count;

        public void Grow()
        {
            Trees.Grow();
            Mushrooms.Grow();
            Poppies.Grow();
            Toads.Grow();
        }

        internal void Restore(int count)
        {
            Trees.Restore(count);
            Mushrooms.Restore(count);
            Poppies.Restore(count);
            Toads.Restore(count);
        }
    }
}
