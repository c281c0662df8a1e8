using System;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using UnityEngine;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// The numbers of the map: the growth of the tiles' resources and what the quadrants take and hold.
    /// </summary>
    [Serializable]
    public class MapBalancing
    {
        [SerializeField] private GrowingResourcesBalancing growingResources = new();
        [SerializeField] private QuadrantsBalancing quadrants = new();

        public GrowingResourcesBalancing GrowingResources => growingResources;

        public QuadrantsBalancing Quadrants => quadrants;
    }
}
