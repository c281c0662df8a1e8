using System;
using System.Collections.Generic;
using RALVALOR.Core.UI;
using UnityEngine;

namespace RALVALOR.Core.Models.Tutorials.Definitions
{
    /// <summary>
    /// A step of a tutorial: what it explains, the buildings the player has to place before going on, and the
    /// buttons it points out.
    /// </summary>
    [Serializable]
    public class TutorialStepDefinition
    {
        [SerializeField] private TutorialStepId id;
        [SerializeField] private List<TutorialStepBuildingConditionDefinition> buildingConditions = new();
        [SerializeField] private List<UIElementId> highlightedUIElements = new();

        public TutorialStepId Id => id;

        public IReadOnlyList<TutorialStepBuildingConditionDefinition> BuildingConditions => buildingConditions;

        public IReadOnlyList<UIElementId> HighlightedUIElements => highlightedUIElements;
    }
}
