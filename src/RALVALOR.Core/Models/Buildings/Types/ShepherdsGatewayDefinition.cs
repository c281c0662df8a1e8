using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings.Types
{
    [Serializable]
    public class ShepherdsGatewayDefinition
    {
        [SerializeField] private int journeyDurationInTicks;
        [SerializeField] private int cooldownInTicks;
        [SerializeField] private int animals;

        /// <summary>
        /// How long the way to the shepherd takes.
        /// </summary>
        public int JourneyDurationInTicks => journeyDurationInTicks;

        public int CooldownInTicks => cooldownInTicks;

        /// <summary>
        /// How many animals the shepherd sends back through the gateway, for the hunters.
        /// </summary>
        public int Animals => animals;
    }
}
