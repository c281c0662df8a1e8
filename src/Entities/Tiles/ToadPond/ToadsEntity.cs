/*
 * Sets up the growing toads on toad pond tiles. It uses the toad medicine material and the Hide
 * water mode, and its Interact override does nothing.
 */
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.GrowingResources.Toads;
using RALVALOR.Game.Unity;
using UnityEngine;

namespace RALVALOR.Game.Entities.Tiles.ToadPond
{
    public class ToadsEntity : GrowingResourceEntity<Toad>
    {
        protected override MaterialId MaterialId => MaterialId.MedicineResourcesToads;

        protected override IGrowingResources<Toad> GrowingResources => Tile.Resources.Toads;

        protected override GrowingResourceWaterBehaviourMode WaterBehaviourMode => GrowingResourceWaterBehaviourMode.Hide;

        public override void Interact(GameObject interactingGameObject, GameObject interactedGameObject)
        {
            // Intentionally left blank. Interaction not well suited for toads.
        }
    }
}
