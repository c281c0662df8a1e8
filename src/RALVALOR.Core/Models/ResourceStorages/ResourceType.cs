using System.Globalization;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// The resources the stores keep. The names after Wood are other names of the same values: what is gathered
    /// (fruits, berries, mushrooms) is food, hide wood, bricks and mortar stone, and the medicinal herbs (calendula,
    /// echinacea, burdock) and medicine the medicines they give. <see cref="Enums.NameOf"/> gives a value's first name.
    /// </summary>
    public enum ResourceType
    {
        Coal,
        Copper,
        CopperOre,
        Food,
        Grass,
        Influence,
        MedicineGreen,
        MedicineRed,
        MedicineYellow,
        Relic,
        ResearchPoints,
        Stone,
        Wood,
        Berries = Food,
        Fruits = Food,
        Mushrooms = Food,
        Hide = Wood,
        Bricks = Stone,
        Mortar = Stone,
        Burdock = MedicineGreen,
        Calendula = MedicineYellow,
        Echinacea = MedicineRed,
        Medicine = MedicineYellow
    }

    public static class ResourceTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this ResourceType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"resource.{Enums.NameOf(value)}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this ResourceType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"resource.{Enums.NameOf(value)}.description");
        }

        public static string Localize(this ResourceType value)
        {
            return value.ToNameLocaKey().Localize();
        }

        /// <summary>
        /// An amount of the resource with its name, the amount in the given number format.
        /// </summary>
        public static string Localize(this ResourceType value, float amount, string format = "0")
        {
            return $"{amount.ToString(format, CultureInfo.InvariantCulture)} {value.Localize()}";
        }

        /// <summary>
        /// A change of the resource: gains in green with their sign, losses in red.
        /// </summary>
        public static string LocalizeColorized(this ResourceType value, float change)
        {
            string color = change < 0 ? "red" : "green";
            return $"<{color}>{change.ToString("+0;-0", CultureInfo.InvariantCulture)}</{color}> {value.Localize()}";
        }

        /// <summary>
        /// The style-sheet class of the resource's icon.
        /// </summary>
        public static string ToIconClass(this ResourceType value)
        {
            return $"icon--resource-{value.ToKebabCase()}";
        }

        /// <summary>
        /// Influence and research points belong to the tribe, not to a quadrant's stores, so they are not traded.
        /// </summary>
        public static bool IsIncludedInTradeRoutes(this ResourceType value)
        {
            return value is not (ResourceType.Influence or ResourceType.ResearchPoints);
        }
    }
}
