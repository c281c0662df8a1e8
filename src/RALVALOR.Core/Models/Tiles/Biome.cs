/*
 * The biomes a tile can belong to; decoration settings are chosen by it.
 */
namespace RALVALOR.Core.Models.Tiles
{
    public enum Biome
    {
        Fertile,
    }
}
