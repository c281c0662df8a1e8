using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Monument.Scaffolds
{
    /// <summary>
    /// A scaffold of the monument, placed relative to its centre.
    /// </summary>
    [Serializable]
    public class MonumentScaffoldDefinition
    {
        [SerializeField] private MonumentOffset offset = new();
        [SerializeField] private MonumentScaffoldVariation variation;
        [SerializeField] private int orientation = 1;

        public MonumentScaffold ToScaffold(Position center)
        {
            return new MonumentScaffold(offset.From(center), variation, orientation);
        }
    }
}
