using System;

namespace RALVALOR.Core.Models.Acts
{
    public interface IActService
    {
        /// <summary>
        /// The act the run is in, now and on every change.
        /// </summary>
        IObservable<Act> OnCurrentActAsObservable();
    }
}
