namespace RALVALOR.Core.Models.EclipseRituals
{
    public interface IEclipseRitualService
    {
    }
}
