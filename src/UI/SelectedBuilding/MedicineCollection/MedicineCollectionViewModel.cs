/*
 * Exposes a ritual building's set of collected medicine types to the colour buttons. It provides
 * an observable "active" class flag per type, whether the matching distribution is enabled, and a
 * toggle that plays a click sound and then adds or removes the type.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Core.Models.Rituals;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.MedicineCollection
{
    public class MedicineCollectionViewModel
    {
        private readonly IBuilding _building;

        public MedicineCollectionViewModel(IBuilding building) { _building = building; }

        public bool HasMedicineCollection => _building is IRitualBuilding;

        /// <summary>
        /// The cast throws for non-ritual buildings, so every member below assumes
        /// HasMedicineCollection is true.
        /// </summary>
        private IRitualBuilding RitualBuilding => (IRitualBuilding) _building;

        public IObservable<Tuple<string, bool>> GetActiveClass(MedicineType type)
        {
            return RitualBuilding.MedicineCollection.OnChangedAsObservable()
                .Select(m => Tuple.Create("active", m.Contains(type)));
        }

        public bool IsEnabled(MedicineType type)
        {
            return RitualBuilding.MedicineDistributions.GetDistribution(type.ToMedicineConsumption()).Enabled;
        }

        public void Toggle(MedicineType type)
        {
            FabricEventManager.PostEvent(FabricEventName.UiClick);
            if (RitualBuilding.MedicineCollection.Contains(type))
            {
                RitualBuilding.MedicineCollection.Remove(type);
            }
            else
            {
                RitualBuilding.MedicineCollection.Add(type);
            }
        }
    }
}
