/*
 * Spirit lodge tabs: ritual, medicine distribution and main, values 0 to 2.
 */
namespace RALVALOR.Game.UI.SelectedBuilding {
    public enum SpiritLodgeTab {
        Ritual,
        MedicineDistribution,
        Main
    }
}
