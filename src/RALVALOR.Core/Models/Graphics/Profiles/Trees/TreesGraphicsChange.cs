namespace RALVALOR.Core.Models.Graphics.Profiles.Trees
{
    public class TreesGraphicsChange
    {
    }
}
