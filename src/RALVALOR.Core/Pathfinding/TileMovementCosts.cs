using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Core.Pathfinding
{
    /// <summary>
    /// What moving over a tile of a type costs: open land is quick to cross, woods and swamps slower, rocks and ruins
    /// slowest.
    /// </summary>
    public class TileMovementCosts : IMovementCosts
    {
        private static readonly TileMovementCosts Open = new(10f);
        private static readonly TileMovementCosts Rough = new(15f);
        private static readonly TileMovementCosts Hard = new(20f);

        private TileMovementCosts(float moveAwayFromTicks)
        {
            MoveAwayFromTicks = moveAwayFromTicks;
        }

        public float MoveAwayFromTicks { get; }

        public static IMovementCosts Of(TileType type)
        {
            return type switch
            {
                TileType.Forest or TileType.MushroomSwamp or TileType.PoppyField or TileType.ToadPond => Rough,
                TileType.Rock or TileType.CopperOre or TileType.Ruins => Hard,
                _ => Open
            };
        }
    }
}
