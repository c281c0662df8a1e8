/*
 * Serialized condition of a tutorial step: how many buildings of one type must be there, one
 * unless set otherwise.
 */
using System;
using RALVALOR.Core.Models.Buildings;
using UnityEngine;

namespace RALVALOR.Core.Models.Tutorials.Definitions
{
    [Serializable]
    public class TutorialStepBuildingConditionDefinition
    {
        [SerializeField] private BuildingType type;
        [SerializeField] private int requiredCount = 1;

        public BuildingType Type => type;

        public int RequiredCount => requiredCount;
    }
}
