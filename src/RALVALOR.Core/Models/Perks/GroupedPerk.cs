/*
 * Stands in for several perks of one type as a single entry. It reports their count and takes the
 * definition, the agent and the texts from the first perk.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Perks.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Perks
{
    public class GroupedPerk : IGroupedPerk
    {
        private readonly IReadOnlyList<IPerk> _perks;

        /// <summary>
        /// The list must hold at least one perk, since every member except Count reads index 0.
        /// </summary>
        public GroupedPerk(IReadOnlyList<IPerk> perks)
        {
            _perks = perks;
        }

        public int Count => _perks.Count;

        public IPerkDefinition Definition => _perks[0].Definition;

        public int? AgentId => _perks[0].AgentId;

        public string LocalizePerkTiming()
        {
            return _perks[0].LocalizePerkTiming();
        }

        public string LocalizeEffect()
        {
            return _perks[0].LocalizeEffect();
        }

        public IObservable<IPerk> OnChangedAsObservable()
        {
            // Emits itself once and completes; changes of the grouped perks are not passed on.
            return Observable.Return<IPerk>(this);
        }
    }
}
