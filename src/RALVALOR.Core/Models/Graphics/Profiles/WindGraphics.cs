using System;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    public class WindGraphics
    {
        internal GraphicsValue<float> Strength { get; } = new(0f);

        /// <summary>
        /// The strength at once on subscription, then at each change.
        /// </summary>
        public IObservable<float> OnStrengthChangedAsObservable() => Strength.AsObservable();
    }
}
