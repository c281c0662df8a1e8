using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Tiles
{
    public enum TileType
    {
        None,
        Plain,
        Forest,
        Rock,
        CopperOre,
        MushroomSwamp,
        PoppyField,
        Ruin,
        Ruins,
        ToadPond
    }

    public static class TileTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this TileType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"tile.{value}.name");
        }
    }
}
