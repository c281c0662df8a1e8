namespace RALVALOR.Core.Models.Graphics
{
    /// <summary>
    /// How the look of the world changes: at once, or bit by bit with the locust plague.
    /// </summary>
    public enum GraphicsChangeMode
    {
        Instant,
        Locust
    }
}
