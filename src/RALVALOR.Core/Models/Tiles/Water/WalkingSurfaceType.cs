using RALVALOR.Core.Models.Water;

namespace RALVALOR.Core.Models.Tiles.Water
{
    /// <summary>
    /// What the feet of someone on a tile step on; the values of the WalkingSurface switch of their sounds.
    /// </summary>
    public enum WalkingSurfaceType
    {
        Ground,
        Water
    }

    public static class WalkingSurfaceTypeExtensions
    {
        public static WalkingSurfaceType ToFabricWalkingSurfaceTypeSwitchValue(this ITile tile)
        {
            return tile.TileWater.WaterLevel == WaterLevel.None ? WalkingSurfaceType.Ground : WalkingSurfaceType.Water;
        }
    }
}
