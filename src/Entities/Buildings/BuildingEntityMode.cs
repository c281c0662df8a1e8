/*
 * Constructed aliases Placed, both 0, so they compare equal; BeingPlaced is 1.
 */
namespace RALVALOR.Game.Entities.Buildings {
    public enum BuildingEntityMode {
        Placed,
        Constructed = Placed,
        BeingPlaced
    }
}
