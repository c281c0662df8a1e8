/*
 * Serializable tutorial whose steps are edited as a list and handed out read-only through the
 * definition interface.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.Tutorials.Definitions
{
    [Serializable]
    public class TutorialDefinition : ITutorialDefinition
    {
        [SerializeField] private List<TutorialStepDefinition> steps = new();

        public IReadOnlyList<TutorialStepDefinition> Steps => steps;
    }
}
