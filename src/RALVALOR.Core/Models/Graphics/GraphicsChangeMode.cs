namespace RALVALOR.Core.Models.Graphics
{
    public enum GraphicsChangeMode
    {
        Instant,
        Locust,
    }
}
