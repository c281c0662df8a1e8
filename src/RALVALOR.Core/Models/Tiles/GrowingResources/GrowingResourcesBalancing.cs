using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// The growth of the resources of the forests, mushroom swamps, poppy fields and toad ponds.
    /// </summary>
    [Serializable]
    public class GrowingResourcesBalancing
    {
        [SerializeField] private GrowingResourceBalancing trees = new(4, 240);
        [SerializeField] private GrowingResourceBalancing mushrooms = new(3, 120);
        [SerializeField] private GrowingResourceBalancing poppies = new(3, 120);
        [SerializeField] private GrowingResourceBalancing toads = new(2, 240);

        public GrowingResourceBalancing Trees => trees;

        public GrowingResourceBalancing Mushrooms => mushrooms;

        public GrowingResourceBalancing Poppies => poppies;

        public GrowingResourceBalancing Toads => toads;
    }
}
