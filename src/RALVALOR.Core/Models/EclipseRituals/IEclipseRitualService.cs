/*
 * Access to the fire's eclipse ritual and a way to start it.
 */
namespace RALVALOR.Core.Models.EclipseRituals
{
    public interface IEclipseRitualService
    {
        IEclipseRitual EclipseRitual { get; }

        bool CanStartRitual { get; }

        void StartEclipseRitual();
    }
}
