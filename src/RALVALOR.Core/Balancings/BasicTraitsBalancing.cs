using System;
using UnityEngine;

namespace RALVALOR.Core.Balancings
{
    /// <summary>
    /// The numbers the agents' basic traits are balanced by: the range a newborn member's traits are drawn from.
    /// </summary>
    [Serializable]
    public class BasicTraitsBalancing
    {
        [SerializeField] private int minStartingValue = 1;
        [SerializeField] private int maxStartingValue = 5;

        public int MinStartingValue => minStartingValue;

        public int MaxStartingValue => maxStartingValue;
    }
}
