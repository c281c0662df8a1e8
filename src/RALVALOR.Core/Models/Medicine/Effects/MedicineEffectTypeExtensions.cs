namespace RALVALOR.Core.Models.Medicine.Effects
{
    public class MedicineEffectTypeExtensions
    {
    }
}
