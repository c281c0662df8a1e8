using System;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.ResourceStorages;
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
        /// not kept for the rituals.
        /// </summary>
        public void Tick(IResourceStorage account)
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
    }
}
