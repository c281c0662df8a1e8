/*
 * Sets up the growing poppies on poppy-field tiles. It uses the poppy medicine material and the
 * Hide water mode, and its Interact override does nothing.
 */
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.GrowingResources.Poppies;
using RALVALOR.Game.Unity;
using UnityEngine;

namespace RALVALOR.Game.Entities.Tiles.PoppyField
{
    public class PoppiesEntity : GrowingResourceEntity<Poppy>
    {
        protected override MaterialId MaterialId => MaterialId.MedicineResourcesPoppies;

        protected override IGrowingResources<Poppy> GrowingResources => Tile.Resources.Poppies;

        protected override GrowingResourceWaterBehaviourMode WaterBehaviourMode => GrowingResourceWaterBehaviourMode.Hide;

        public override void Interact(GameObject interactingGameObject, GameObject interactedGameObject)
        {
            // Intentionally left blank. Interaction not well suited for poppies.
        }
    }
}
