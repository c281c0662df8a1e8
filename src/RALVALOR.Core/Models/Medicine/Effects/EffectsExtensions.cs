namespace RALVALOR.Core.Models.Medicine.Effects
{
    public static class EffectsExtensions
    {
    }
}
