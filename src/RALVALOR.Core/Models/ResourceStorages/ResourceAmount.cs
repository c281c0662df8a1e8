using System;
using UnityEngine;

namespace RALVALOR.Core.Models.ResourceStorages
{
    [Serializable]
    public class ResourceAmount
    {
        [SerializeField] private ResourceType type;
        [SerializeField] private int amount;

        public ResourceAmount(ResourceType type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }

        public ResourceType Type => type;

        public int Amount => amount;
    }
}
