/*
 * Marks a tile during placement: unmarked, placeable or not placeable, the last two each also in a
 * highlighted form.
 */
namespace RALVALOR.Core.Models.Buildings
{
    public enum BuildingCanBePlacedStatus
    {
        None,
        CanBePlaced,
        CanNotBePlaced,
        CanBePlacedHighlight,
        CanNotBePlacedHighlight,
    }
}
