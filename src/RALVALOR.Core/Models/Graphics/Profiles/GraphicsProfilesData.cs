namespace RALVALOR.Core.Models.Graphics.Profiles
{
    public class GraphicsProfilesData
    {
    }
}
