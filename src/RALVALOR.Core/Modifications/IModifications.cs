using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Modifications
{
    /// <summary>
    /// The modifications of one value; enumerating them gives all of them.
    /// </summary>
    public interface IModifications : IEnumerable<Modification>
    {
        /// <summary>
        /// The modifications that apply everywhere, with those that have a condition too if asked.
        /// </summary>
        IEnumerable<Modification> FindAll(bool includeConditional = false);

        IEnumerable<Modification> FindAllMatching(ModificationsContext context);

        /// <summary>
        /// The sum of the values of the modifications that apply in the context (everywhere when it is null).
        /// </summary>
        float Sum(ModificationsContext context = null);

        void Add(Modification modification);

        void Remove(object id);

        /// <summary>
        /// The modifications now, then after each change.
        /// </summary>
        IObservable<IModifications> OnChangedAsObservable();
    }
}
