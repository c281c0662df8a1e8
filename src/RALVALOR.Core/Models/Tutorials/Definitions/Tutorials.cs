using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Models.Tutorials.Definitions
{
    /// <summary>
    /// The tutorials of a run, in the order they are played.
    /// </summary>
    [Serializable]
    public class Tutorials
    {
        [SerializeField] private List<TutorialDefinition> instances = new();

        public IList<ITutorialDefinition> Instances => instances.Cast<ITutorialDefinition>().ToList();
    }
}
