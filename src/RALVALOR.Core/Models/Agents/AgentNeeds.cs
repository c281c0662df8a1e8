/*
 * Holds exactly one need per need type, created with the object, and offers them by type, filtered
 * to the enabled ones, and as one merged change signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// The needs of an agent, one of each <see cref="NeedType"/>.
    /// </summary>
    public class AgentNeeds
    {
        private readonly IReadOnlyDictionary<NeedType, Need> _needs =
            Enums.GetValues<NeedType>().ToDictionary(type => type, type => new Need(type));

        public Need Food => _needs[NeedType.Food];

        public Need Spiritual => _needs[NeedType.Spiritual];

        public IEnumerable<Need> All => _needs.Values;

        /// <summary>
        /// Counted anew on each read, so toggling a need's Enabled shows up at once.
        /// </summary>
        public int EnabledNeeds => _needs.Values.Count(need => need.Enabled);

        public Need ByType(NeedType type)
        {
            return _needs[type];
        }

        public IEnumerable<Need> GetEnabledNeeds()
        {
            return _needs.Values.Where(need => need.Enabled);
        }

        /// <summary>
        /// Now, then at each change of any need.
        /// </summary>
        public IObservable<Unit> OnAnyChangedAsObservable()
        {
            // Skip(1) drops the first value of each need's stream, and StartWith adds a single
            // signal on subscription, so a subscriber gets one signal now and one per later change
            // of any need.
            return _needs.Values.Select(need => need.OnValueChangedAsObservable().Skip(1).AsUnitObservable())
                .Merge().StartWith(Unit.Default);
        }
    }
}
