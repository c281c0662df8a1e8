namespace RALVALOR.Core.Models.Tiles
{
    public class MushroomSwampTile
    {
    }
}
