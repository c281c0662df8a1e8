using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The radii a fire may be set to and the wood it burns.
    /// </summary>
    [Serializable]
    public class FireLightDefinition
    {
        [SerializeField] private int minRadius = 1;
        [SerializeField] private int maxRadius = 1;
        [SerializeField] private int burnIntervalInTicks = 1;
        [SerializeField] private float burningCostInWoodPerRadius;

        public int MinRadius => minRadius;

        public int MaxRadius => maxRadius;

        public int BurnIntervalInTicks => burnIntervalInTicks;

        /// <summary>
        /// The wood one burn takes for each step of the radius.
        /// </summary>
        public float BurningCostInWoodPerRadius => burningCostInWoodPerRadius;
    }
}
