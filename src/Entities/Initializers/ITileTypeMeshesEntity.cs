/*
 * Creates a tile-type mesh for a given tile and exposes the entity's materials.
 */
using System.Collections.Generic;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Game.Entities.Initializers {
    public interface ITileTypeMeshesEntity {
        IEnumerable<Material> Materials { get; }
        void CreateTileTypeMesh(ITile tile);
    }
}
