using RALVALOR.Core.Models.Medicine.Distribution;

namespace RALVALOR.Core.Models.Medicine.Effects
{
    public static class EffectsExtensions
    {
        /// <summary>
        /// What consuming the medicine does, with the strength of its effect.
        /// </summary>
        public static string LocalizeEffect(this IMedicineDistribution distribution)
        {
            return distribution.Definition.Type.ToEffectLocaKey().Format(new { strength = distribution.Definition.EffectStrength });
        }
    }
}
