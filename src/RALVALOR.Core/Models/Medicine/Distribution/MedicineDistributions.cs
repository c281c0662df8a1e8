/*
 * Holds one distribution per medicine consumption type, each built from its own definition. Each
 * tick is passed to all of them with the quadrant's account and members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Medicine.Distribution
{
    public class MedicineDistributions : IMedicineDistributions
    {
        private readonly Dictionary<MedicineConsumptionType, MedicineDistribution> _distributions;

        public MedicineDistributions(MedicineEffectDefinitions definitions)
        {
            // definitions.Get uses First, so a type with no definition throws here when the
            // quadrant's distributions are built.
            _distributions = Enum.GetValues(typeof(MedicineConsumptionType)).Cast<MedicineConsumptionType>()
                .ToDictionary(type => type, type => new MedicineDistribution(definitions.Get(type)));
        }

        public IMedicineDistribution GetDistribution(MedicineConsumptionType type)
        {
            return _distributions[type];
        }

        public void Tick(IResourceStorage account, IReadOnlyList<Agent> members)
        {
            foreach (MedicineDistribution distribution in _distributions.Values)
            {
                distribution.Tick(account, members);
            }
        }
    }
}
