using System;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Monument
{
    public interface IMonumentService
    {
        /// <summary>
        /// The monument, once it is created.
        /// </summary>
        Optional<IMonument> Monument { get; }

        IObservable<IMonument> OnMonumentCreatedAsObservable();
    }
}
