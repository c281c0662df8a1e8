using System;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// The resource that tiles of a kind hold.
    /// </summary>
    [Serializable]
    public class TileTypeResource
    {
        [SerializeField] private TileType tileType;
        [SerializeField] private ResourceType resourceType;

        public TileType TileType => tileType;

        public ResourceType ResourceType => resourceType;
    }
}
