using System;
using RALVALOR.Core.Models.Buildings;

namespace RALVALOR.Core.Models.Acts
{
    public interface IActService
    {
        /// <summary>
        /// The act the run is in, now and on every change.
        /// </summary>
        IObservable<Act> OnCurrentActAsObservable();

        /// <summary>
        /// The act whose unlocked buildings hold the type, if one does.
        /// </summary>
        ActId? ActUnlocking(BuildingType type);
    }
}
