using System;

namespace RALVALOR.Core.Event
{
    public enum EaseType
    {
        EaseInSine,
        EaseOutSine
    }

    public static class EaseTypeExtensions
    {
        /// <summary>
        /// The eased progress for a linear progress t in [0, 1].
        /// </summary>
        public static float Ease(this EaseType easeType, float t)
        {
            return easeType switch
            {
                EaseType.EaseInSine => 1f - MathF.Cos(t * MathF.PI / 2f),
                _ => MathF.Sin(t * MathF.PI / 2f)
            };
        }
    }
}
