namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// A building with a fire that lights its surroundings.
    /// </summary>
    public interface IHasLightEmitting
    {
        ILightEmitting Light { get; }
    }
}
