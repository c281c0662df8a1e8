using System;
using UnityEngine;

namespace RALVALOR.Core.Balancings.Buildings.SpiritLodge
{
    [Serializable]
    public class RitualModifiers
    {
        [SerializeField] private bool useAllMedicines;

        /// <summary>
        /// Whether a ritual uses up all the medicines it is given.
        /// </summary>
        public bool UseAllMedicines => useAllMedicines;
    }
}
