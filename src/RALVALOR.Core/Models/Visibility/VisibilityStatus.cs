namespace RALVALOR.Core.Models.Visibility
{
    /// <summary>
    /// Whether the player can see something of the world or it is hidden in the dark.
    /// </summary>
    public enum VisibilityStatus
    {
        Hidden,
        Visible
    }
}
