using System;
using UnityEngine;

namespace RALVALOR.Core.Balancings.Buildings.SpiritLodge
{
    [Serializable]
    public class SpiritLodgeModifiers
    {
        [SerializeField] private RitualModifiers ritual = new();

        public RitualModifiers Ritual => ritual;
    }
}
