using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.ResourceStorages
{
    public enum ResourceType
    {
        Berries,
        Bricks,
        Burdock,
        Calendula,
        Coal,
        Copper,
        CopperOre,
        Echinacea,
        Food,
        Fruits,
        Grass,
        Hide,
        Influence,
        Medicine,
        MedicineGreen,
        MedicineRed,
        MedicineYellow,
        Mortar,
        Mushrooms,
        Relic,
        ResearchPoints,
        Stone,
        Wood
    }

    public static class ResourceTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this ResourceType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"resource.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this ResourceType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"resource.{value}.description");
        }
    }
}
