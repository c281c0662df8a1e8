/*
 * Keeps one set of medicine distributions per quadrant, all built from the same effect
 * definitions. On each tick, every quadrant's set consumes from that quadrant's resource account
 * and acts on its active members. The dictionary is filled once in the constructor and then never
 * changes, so callers may keep what GetDistributions returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Models.Medicine.Distribution
{
    public class MedicineDistributionService : IMedicineDistributionService, ITimeDependent
    {
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IAgentService _agentService;
        private readonly Dictionary<QuadrantId, MedicineDistributions> _distributions;

        public MedicineDistributionService(MedicineEffectDefinitions definitions,
            IResourceAccountService resourceAccountService, IAgentService agentService)
        {
            _resourceAccountService = resourceAccountService;
            _agentService = agentService;
            // Distinct guards ToDictionary, which throws on a repeated key, against enum names
            // that share a value.
            _distributions = Enum.GetValues(typeof(QuadrantId)).Cast<QuadrantId>().Distinct()
                .ToDictionary(quadrantId => quadrantId, _ => new MedicineDistributions(definitions));
        }

        public IMedicineDistributions GetDistributions(QuadrantId quadrantId)
        {
            return _distributions[quadrantId];
        }

        /// <summary>
        /// Each quadrant's tribe consumes its medicines, which act on the quadrant's members.
        /// </summary>
        public void DoTick(Tick tick)
        {
            foreach ((QuadrantId quadrantId, MedicineDistributions distributions) in _distributions)
            {
                // The active members are filtered to this quadrant and copied into one list per
                // tick, so every distribution of the quadrant sees the same members.
                distributions.Tick(_resourceAccountService.GetAccount(quadrantId),
                    _agentService.ActiveAgents.Where(agent => agent.QuadrantId == quadrantId).ToList());
            }
        }
    }
}
