/*
 * Names the three medicines the tribe can consume and maps each one to its localization keys in
 * the GameUI table and to its medicine type. The keys embed the enum name, so Red gives
 * "medicine-consumption.Red.name", and renaming a value changes its keys.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Medicine.Effects
{
    public enum MedicineConsumptionType
    {
        Green,
        Red,
        Yellow
    }

    public static class MedicineConsumptionTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this MedicineConsumptionType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"medicine-consumption.{value}.name");
        }

        public static LocaKey ToConsumptionEffectDescriptionLocaKey(this MedicineConsumptionType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"medicine-consumption.{value}.consumption-effect");
        }

        public static LocaKey ToEffectLocaKey(this MedicineConsumptionType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"medicine-consumption.{value}.effect");
        }

        public static MedicineType ToMedicineType(this MedicineConsumptionType value)
        {
            // The default arm maps Yellow, and any value outside the enum, to MedicineType.Yellow.
            return value switch
            {
                MedicineConsumptionType.Green => MedicineType.Green,
                MedicineConsumptionType.Red => MedicineType.Red,
                _ => MedicineType.Yellow
            };
        }
    }
}
