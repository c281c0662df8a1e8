using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Messages.Events.Definitions
{
    /// <summary>
    /// An event drawn at random among the events of its kind that can trigger, the more likely the heavier it is.
    /// </summary>
    [Serializable]
    public class WeightedEventDefinition : EventDefinition
    {
        [SerializeField] private string category;
        [SerializeField] private int weight = 1;

        public string Category => category;

        public int Weight => weight;
    }
}
