/*
 * Sorting layer ids whose declaration order differs from their value order. For example, Water is
 * 7 while Default is 3.
 */
namespace RALVALOR.Game.Unity {
    public enum SortingLayerId {
        GroundTexture = 0,
        GroundDeco = 1,
        Water = 7,
        TileOverlay = 8,
        Default = 3,
        Air = 4,
        Weather = 9,
        FogOfWar = 5,
        Cursor = 6,
        TallStructure = 10,
        Fog = 11,
        Underground = 12
    }
}
