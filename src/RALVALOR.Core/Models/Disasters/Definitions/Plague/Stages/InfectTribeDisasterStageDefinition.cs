using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Plague.Stages
{
    /// <summary>
    /// A plague stage that infects a part of the tribe when it starts.
    /// </summary>
    [Serializable]
    public class InfectTribeDisasterStageDefinition : DisasterStageDefinition
    {
        [SerializeField] private float ratioToInfect;

        public float RatioToInfect => ratioToInfect;

        public InfectTribeDisasterStageDefinition Next => NextStage as InfectTribeDisasterStageDefinition;
    }
}
