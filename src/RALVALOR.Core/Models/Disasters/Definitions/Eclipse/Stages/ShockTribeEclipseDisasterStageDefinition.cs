using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Eclipse.Stages
{
    /// <summary>
    /// An eclipse stage that puts a part of the tribe in shock when it starts.
    /// </summary>
    [Serializable]
    public class ShockTribeEclipseDisasterStageDefinition : DisasterStageDefinition
    {
        [SerializeField] private float ratioToShock;

        public float RatioToShock => ratioToShock;
    }
}
