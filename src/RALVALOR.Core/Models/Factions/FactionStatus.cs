namespace RALVALOR.Core.Models.Factions
{
    /// <summary>
    /// Inactive: nobody thinks of the faction yet. Active: the members form opinions of it. Visible: it has members
    /// and shows in the cohesion window.
    /// </summary>
    public enum FactionStatus
    {
        Inactive,
        Active,
        Visible
    }
}
