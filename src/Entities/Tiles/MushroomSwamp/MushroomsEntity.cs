/*
 * Sets up the growing mushrooms on swamp tiles. It uses the mushroom medicine material and the
 * Hide water mode, and its Interact override does nothing.
 */
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.GrowingResources.Mushrooms;
using RALVALOR.Game.Unity;
using UnityEngine;

namespace RALVALOR.Game.Entities.Tiles.MushroomSwamp
{
    public class MushroomsEntity : GrowingResourceEntity<Mushroom>
    {
        protected override MaterialId MaterialId => MaterialId.MedicineResourcesMushrooms;

        protected override IGrowingResources<Mushroom> GrowingResources => Tile.Resources.Mushrooms;

        protected override GrowingResourceWaterBehaviourMode WaterBehaviourMode => GrowingResourceWaterBehaviourMode.Hide;

        public override void Interact(GameObject interactingGameObject, GameObject interactedGameObject)
        {
            // Intentionally left blank. Interaction not well suited for mushrooms.
        }
    }
}
