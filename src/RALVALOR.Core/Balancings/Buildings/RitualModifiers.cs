using System;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Balancings.Buildings
{
    [Serializable]
    public class RitualModifiers
    {
        public IBoolModifications UseAllMedicinesModifications { get; } = new BoolModifications();

        /// <summary>
        /// Whether a ritual uses every medicine at once instead of the chosen one.
        /// </summary>
        public bool UseAllMedicines => UseAllMedicinesModifications.IsEnabled;
    }
}
