/*
 * Holds the ambient color of the effective profile, which starts as white. Views read its first
 * value and its later changes through separate streams.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    public class EnvironmentLightingGraphics
    {
        internal GraphicsValue<Color> AmbientColor { get; } = new(Color.white);

        public IObservable<Color> OnAmbientColorInitializedAsObservable() => AmbientColor.OnInitializedAsObservable();

        public IObservable<Color> OnAmbientColorChangedAsObservable() => AmbientColor.OnChangedAsObservable();
    }
}
