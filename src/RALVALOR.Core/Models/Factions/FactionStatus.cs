namespace RALVALOR.Core.Models.Factions
{
    public enum FactionStatus
    {
        Inactive,
        Active,
        Visible,
    }
}
