namespace RALVALOR.Core.Models.Graphics.Profiles.Trees
{
    public enum TreeType
    {
        Dead,
    }
}
