using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Models.Caravan
{
    public enum CaravanStatus
    {
        Departed,
        /// <summary>
        /// At the end of its way out.
        /// </summary>
        Arrived,
        /// <summary>
        /// Back where it started.
        /// </summary>
        Returned
    }

    public static class CaravanStatusExtensions
    {
        /// <summary>
        /// The sound of a caravan entering the status: a trade caravan's departure (an outpost caravan's is played
        /// by the window that sends it).
        /// </summary>
        public static FabricEventName? ToFabricEventName(this CaravanStatus status, CaravanType type)
        {
            return status == CaravanStatus.Departed && type == CaravanType.Trade ? FabricEventName.OpenCaravan : null;
        }
    }
}
