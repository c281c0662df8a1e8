/*
 * Holds the spirit lodge's ritual modifiers, created once per instance.
 */
using System;

namespace RALVALOR.Core.Balancings.Buildings
{
    [Serializable]
    public class SpiritLodgeModifiers
    {
        public RitualModifiers Ritual { get; } = new();
    }
}
