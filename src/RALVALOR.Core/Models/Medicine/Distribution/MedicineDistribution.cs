using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Medicine.Distribution
{
    public class MedicineDistribution : IMedicineDistribution
    {
        private readonly Subject<IMedicineDistribution> _changed = new();
        private readonly ReactiveProperty<float> _consumedAmountInCurrentPeriod = new();
        private float _storageForRitualRatio = 0.5f;
        private int _ticksInPeriod;

        public MedicineDistribution(MedicineEffectDefinition definition)
        {
            Definition = definition;
        }

        public MedicineEffectDefinition Definition { get; }

        public bool Enabled => Definition.Enabled;

        public float StorageForRitualRatio
        {
            get => _storageForRitualRatio;
            set
            {
                _storageForRitualRatio = value;
                _changed.OnNext(this);
            }
        }

        public float ConsumptionLastsInTicks => Definition.ConsumptionLastsInTicks;

        public float ConsumedAmountInCurrentPeriod => _consumedAmountInCurrentPeriod.Value;

        /// <summary>
        /// When a period is over, the next one starts by taking its consumption from the share of the stock that is
        /// not kept for the rituals; what was taken acts on the members for the period.
        /// </summary>
        public void Tick(IResourceStorage account, IReadOnlyList<Agent> members)
        {
            if (!Enabled || ++_ticksInPeriod < ConsumptionLastsInTicks)
            {
                return;
            }

            _ticksInPeriod = 0;
            ResourceType type = Definition.Type.ToMedicineType().ToResourceType();
            float available = account.Amount(type) * (1 - StorageForRitualRatio);
            _consumedAmountInCurrentPeriod.Value =
                account.RemoveUpTo(type, Math.Min(Definition.ConsumptionPerPeriod, available));
            Act(members, ConsumedAmountInCurrentPeriod > 0);
            _changed.OnNext(this);
        }

        public IObservable<IMedicineDistribution> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        public IObservable<float> OnConsumedAmountInCurrentPeriodChangedAsObservable()
        {
            return _consumedAmountInCurrentPeriod;
        }

        /// <summary>
        /// Green medicine heals as many sick members as its strength; while red medicine works, the members' fear
        /// rises by its strength in percent less, while yellow works, their needs run low by its strength in percent
        /// slower.
        /// </summary>
        private void Act(IReadOnlyList<Agent> members, bool works)
        {
            if (Definition.Type == MedicineConsumptionType.Green)
            {
                foreach (Agent sick in members.Where(agent => works && agent.HasCondition(AgentCondition.Sick))
                             .Take((int)Definition.EffectStrength))
                {
                    sick.SetCondition(AgentCondition.Sick, false);
                }

                return;
            }

            foreach (Agent member in members)
            {
                IEnumerable<IModifications> modified = Definition.Type == MedicineConsumptionType.Red
                    ? new[] { member.Fear.FearGainModifications }
                    : member.Needs.All.Select(need => need.NeedIncreaseModifications);
                foreach (IModifications modifications in modified)
                {
                    modifications.Remove(Definition.Type);
                    if (works)
                    {
                        modifications.Add(new Modification(Definition.Type, Definition.Type.ToNameLocaKey(),
                            -Definition.EffectStrength / 100f));
                    }
                }
            }
        }
    }
}
