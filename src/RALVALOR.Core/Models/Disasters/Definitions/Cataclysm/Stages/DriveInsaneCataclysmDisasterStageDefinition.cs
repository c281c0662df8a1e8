using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Disasters.Definitions.Cataclysm.Stages
{
    /// <summary>
    /// A cataclysm stage that breaks the earth open at the monument when it starts: the pit opens beside the altar,
    /// which stands from then on, a part of the tribe goes insane and one of the insane is led to the altar.
    /// </summary>
    [Serializable]
    public class DriveInsaneCataclysmDisasterStageDefinition : DisasterStageDefinition
    {
        [SerializeField] private float ratioToDriveInsane;

        public float RatioToDriveInsane => ratioToDriveInsane;
    }
}
