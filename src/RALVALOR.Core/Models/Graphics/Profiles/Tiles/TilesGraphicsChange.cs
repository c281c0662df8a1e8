namespace RALVALOR.Core.Models.Graphics.Profiles.Tiles
{
    public class TilesGraphicsChange
    {
    }
}
