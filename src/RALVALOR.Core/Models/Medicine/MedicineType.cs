/*
 * Maps each medicine colour to the game's other colour-keyed types: its localized name key, its
 * stored resource, its consumption kind and its spiritual upgrade tree. Each mapping after the
 * name key is a switch with Green and Red arms and a default that yields Yellow, so a new colour
 * needs an arm in all three switches.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Medicine.Effects;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Medicine
{
    /// <summary>
    /// The three medicines; the Medicine... names are other names of the same values.
    /// </summary>
    public enum MedicineType
    {
        Green,
        Red,
        Yellow,
        MedicineGreen = Green,
        MedicineRed = Red,
        MedicineYellow = Yellow
    }

    public static class MedicineTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this MedicineType value)
        {
            // Aliased values share one number, and .NET does not define which name plain ToString
            // returns for such a value, so the key uses Enums.NameOf instead of interpolating the
            // value.
            return new LocaKey(TableReferenceId.GameUI, $"medicine.{Enums.NameOf(value)}.name");
        }

        public static ResourceType ToResourceType(this MedicineType value)
        {
            // Any value but Green or Red falls to the yellow resource, even a cast number that
            // names no medicine; the Medicine… aliases match the same arms as their colours.
            return value switch
            {
                MedicineType.Green => ResourceType.MedicineGreen,
                MedicineType.Red => ResourceType.MedicineRed,
                _ => ResourceType.MedicineYellow
            };
        }

        public static MedicineConsumptionType ToMedicineConsumption(this MedicineType value)
        {
            return value switch
            {
                MedicineType.Green => MedicineConsumptionType.Green,
                MedicineType.Red => MedicineConsumptionType.Red,
                _ => MedicineConsumptionType.Yellow
            };
        }

        /// <summary>
        /// The spiritual tree a ritual with the medicine feeds: the tree of the medicine's colour.
        /// </summary>
        public static SpiritualUpgradeTreeType ToSpiritualUpgradeTreeType(this MedicineType value)
        {
            return value switch
            {
                MedicineType.Green => SpiritualUpgradeTreeType.Green,
                MedicineType.Red => SpiritualUpgradeTreeType.Red,
                _ => SpiritualUpgradeTreeType.Yellow
            };
        }
    }
}
