using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings.Types
{
    [Serializable]
    public class ShepherdsGatewayDefinition
    {
        [SerializeField] private int journeyDurationInTicks;
        [SerializeField] private int cooldownInTicks;

        /// <summary>
        /// How long the way to the shepherd takes.
        /// </summary>
        public int JourneyDurationInTicks => journeyDurationInTicks;

        public int CooldownInTicks => cooldownInTicks;
    }
}
