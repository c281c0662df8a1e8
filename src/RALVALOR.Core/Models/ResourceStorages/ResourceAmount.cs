/*
 * Pairs a resource type with an amount; the private serialized fields let Unity save it, while
 * code can only read them through the properties.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Models.ResourceStorages
{
    [Serializable]
    public struct ResourceAmount
    {
        [SerializeField] private ResourceType type;
        [SerializeField] private float amount;

        public ResourceAmount(ResourceType type, float amount)
        {
            this.type = type;
            this.amount = amount;
        }

        public ResourceType Type => type;

        public float Amount => amount;
    }
}
