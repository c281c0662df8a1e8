using System.Collections.Generic;

namespace RALVALOR.Core.Models.Tiers
{
    public interface ITierService
    {
        /// <summary>
        /// The tiers in the order they are unlocked.
        /// </summary>
        IList<ITier> Tiers { get; }
    }
}
