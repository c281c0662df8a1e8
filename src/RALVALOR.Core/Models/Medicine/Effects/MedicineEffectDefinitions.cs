/*
 * Holds the serialized effect definitions and finds the first one with a given type; a type with
 * none throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.Medicine.Effects
{
    [Serializable]
    public class MedicineEffectDefinitions
    {
        [SerializeField] private List<MedicineEffectDefinition> effects = new();

        public MedicineEffectDefinition Get(MedicineConsumptionType type)
        {
            return effects.First(effect => effect.Type == type);
        }
    }
}
