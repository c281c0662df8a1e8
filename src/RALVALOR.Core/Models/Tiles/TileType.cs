/*
 * Tile kinds of a map, and the localization key for each kind's name.
 */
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
        ToadPond,
        Ruins,

        Ruin = Ruins
    }

    public static class TileTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this TileType value)
        {
            // Ruin and Ruins share a value, so ToString may give either name; this pins it to
            // Ruins. For example, Forest gives "tile.Forest.name".
            string name = value == TileType.Ruins ? nameof(TileType.Ruins) : value.ToString();
            return new LocaKey(TableReferenceId.GameUI, $"tile.{name}.name");
        }
    }
}
