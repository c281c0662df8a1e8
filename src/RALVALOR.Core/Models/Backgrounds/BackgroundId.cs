namespace RALVALOR.Core.Models.Backgrounds
{
    /// <summary>
    /// The pictures behind events, journeys and inner conflicts.
    /// </summary>
    public enum BackgroundId
    {
        Nothing,
        Home,
        Outskirts,
        Forest,
        InTheDark
    }
}
