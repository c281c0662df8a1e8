using System;
using RALVALOR.Core.Models.Perks.Definitions;

namespace RALVALOR.Core.Models.Perks
{
    public interface IPerk
    {
        IPerkDefinition Definition { get; }

        /// <summary>
        /// The member who has the perk; none for a perk of the tribe.
        /// </summary>
        int? AgentId { get; }

        string LocalizePerkTiming();

        string LocalizeEffect();

        /// <summary>
        /// Now, then on each change.
        /// </summary>
        IObservable<IPerk> OnChangedAsObservable();
    }
}
