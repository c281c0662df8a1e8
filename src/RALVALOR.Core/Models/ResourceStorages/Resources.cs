using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// Amounts of resources, such as a cost or a caravan's load.
    /// </summary>
    [Serializable]
    public class Resources
    {
        [SerializeField] private List<ResourceAmount> amounts = new();

        public IReadOnlyList<ResourceAmount> Amounts => amounts;

        public Resources With(ResourceType type, int amount)
        {
            amounts.Add(new ResourceAmount(type, amount));
            return this;
        }
    }
}
