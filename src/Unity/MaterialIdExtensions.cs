/*
 * Hands out one copy per MaterialId of the material assets held in MaterialsInstanceHolder. Each
 * copy is cached in its MaterialCopies dictionary, so every caller of an id shares the same
 * instance, and changes made to it reach all of them but not the asset.
 */
using System;
using RALVALOR.Game.Entities;
using UnityEngine;

namespace RALVALOR.Game.Unity {
    public static class MaterialIdExtensions {
        /// <summary>
        /// The scene's copy of the material (made on first use, so that changing it leaves the asset as it is).
        /// </summary>
        public static Material ToMaterial(this MaterialId materialId) {
            // Later calls for the same id find the cached copy here, so the copy is made once per
            // id for as long as the cache holds it.
            if (!MaterialsInstanceHolder.MaterialCopies.TryGetValue(materialId, out var material)) {
                // The Material constructor copies the asset's shader and properties;
                // MaterialsInstanceHolder.Materials must be set before the first call for an id.
                material = new Material(materialId.ToOriginalMaterial(MaterialsInstanceHolder.Materials!));
                MaterialsInstanceHolder.MaterialCopies.Add(materialId, material);
            }

            return material;
        }

        /// <summary>
        /// One case per id, each naming the Materials field of the same name; an id without a case
        /// throws.
        /// </summary>
        private static Material ToOriginalMaterial(this MaterialId materialId, Materials materials) => materialId switch {
            MaterialId.SpriteLitDefault => materials.SpriteLitDefault,
            MaterialId.SpriteUnlitDefault => materials.SpriteUnlitDefault,
            MaterialId.ShadowCasting => materials.ShadowCasting,
            MaterialId.MedicineResourcesMushrooms => materials.MedicineResourcesMushrooms,
            MaterialId.MedicineResourcesToads => materials.MedicineResourcesToads,
            MaterialId.MedicineResourcesPoppies => materials.MedicineResourcesPoppies,
            MaterialId.Building => materials.Building,
            MaterialId.BuildingUnlit => materials.BuildingUnlit,
            MaterialId.Agent => materials.Agent,
            MaterialId.FogOfWarExplored => materials.FogOfWarExplored,
            MaterialId.FogOfWarHidden => materials.FogOfWarHidden,
            MaterialId.FogOfWarHiddenStrategyView => materials.FogOfWarHiddenStrategyView,
            MaterialId.Water => materials.Water,
            MaterialId.QuadrantBorder => materials.QuadrantBorder,
            MaterialId.Tiles => materials.Tiles,
            MaterialId.MacroTiles => materials.MacroTiles,
            MaterialId.WorldIcon => materials.WorldIcon,
            MaterialId.Vegetation => materials.Vegetation,
            _ => throw new ArgumentOutOfRangeException(nameof(materialId), materialId, null)
        };
    }
}
