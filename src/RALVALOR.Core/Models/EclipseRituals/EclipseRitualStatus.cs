namespace RALVALOR.Core.Models.EclipseRituals
{
    public enum EclipseRitualStatus
    {
        Waiting,
        Active,
    }
}
