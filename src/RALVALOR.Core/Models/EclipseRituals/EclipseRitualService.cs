/*
 * Forwards ritual queries and the start request to the eclipse ritual of the fire that the fire
 * service holds, reading it anew on every access.
 */
using RALVALOR.Core.Models.Buildings;

namespace RALVALOR.Core.Models.EclipseRituals
{
    /// <summary>
    /// The eclipse ritual of the fire.
    /// </summary>
    public class EclipseRitualService : IEclipseRitualService
    {
        private readonly ITheFireService _theFireService;

        public EclipseRitualService(ITheFireService theFireService)
        {
            _theFireService = theFireService;
        }

        public IEclipseRitual EclipseRitual => _theFireService.TheFire.EclipseRitual;

        public bool CanStartRitual => EclipseRitual.CanStartRitual;

        public void StartEclipseRitual()
        {
            // Start does nothing unless the ritual is Ready, so calling this needs no check first.
            _theFireService.TheFire.EclipseRitual.Start();
        }
    }
}
