/*
 * Keeps one boolean modification set per augmentation and per body replacement and merges their
 * change streams into one signal. The sets are created up front for every enum value, so the
 * lookups never miss a defined value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Balancings.Agents
{
    /// <summary>
    /// Whether the agents get an augmentation or a body replacement (switched on by modifications).
    /// </summary>
    [Serializable]
    public class AgentVariationModifiers
    {
        private readonly Dictionary<AgentAugmentation, BoolModifications> _augmentations =
            Enums.GetValues<AgentAugmentation>().ToDictionary(value => value, _ => new BoolModifications());

        private readonly Dictionary<AgentBodyReplacement, BoolModifications> _bodyReplacements =
            Enums.GetValues<AgentBodyReplacement>().ToDictionary(value => value, _ => new BoolModifications());

        public IBoolModifications GetAugmentation(AgentAugmentation augmentation)
        {
            return _augmentations[augmentation];
        }

        public IBoolModifications GetBodyReplacement(AgentBodyReplacement bodyReplacement)
        {
            return _bodyReplacements[bodyReplacement];
        }

        /// <summary>
        /// Now, then after each change of any of them.
        /// </summary>
        public IObservable<Unit> OnChangedAsObservable()
        {
            // Skip(1) discards the first value each set's stream gives, and StartWith supplies a
            // single immediate signal instead, so subscribers get one signal at start and then one
            // per later change.
            return _augmentations.Values.Concat<IModifications>(_bodyReplacements.Values)
                .Select(modifications => modifications.OnChangedAsObservable().Skip(1).AsUnitObservable())
                .Merge().StartWith(Unit.Default);
        }
    }
}
