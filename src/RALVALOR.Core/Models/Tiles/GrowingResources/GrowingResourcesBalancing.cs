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
        [SerializeField] private GrowingResourceBalancing trees;
        [SerializeField] private GrowingResourceBalancing mushrooms;
        [SerializeField] private GrowingResourceBalancing poppies;
        [SerializeField] private GrowingResourceBalancing toads;

        public GrowingResourceBalancing Trees => trees;

        public GrowingResourceBalancing Mushrooms => mushrooms;

        public GrowingResourceBalancing Poppies => poppies;

        public GrowingResourceBalancing Toads => toads;
    }
}
