/*
 * Holds the sunlight intensity and color of the effective profile, starting at 1 and white. Apply
 * sets the intensity to the profile's value multiplied by the time of day's light intensity.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    public class SunlightGraphics
    {
        internal GraphicsValue<float> Intensity { get; } = new(1f);

        internal GraphicsValue<Color> Color { get; } = new(UnityEngine.Color.white);

        public IObservable<float> OnIntensityInitializedAsObservable() => Intensity.OnInitializedAsObservable();

        public IObservable<float> OnIntensityChangedAsObservable() => Intensity.OnChangedAsObservable();

        public IObservable<Color> OnColorInitializedAsObservable() => Color.OnInitializedAsObservable();

        public IObservable<Color> OnColorChangedAsObservable() => Color.OnChangedAsObservable();
    }
}
