/*
 * Holds one post-processing volume's weight in the effective profile, starting at 0. It offers one
 * stream for the first value and another for later changes.
 */
using System;

namespace RALVALOR.Core.Models.Graphics.Profiles.Volumes
{
    public class VolumeGraphics
    {
        internal GraphicsValue<float> Weight { get; } = new(0f);

        public IObservable<float> OnVolumeInitializedAsObservable() => Weight.OnInitializedAsObservable();

        public IObservable<float> OnVolumeChangedAsObservable() => Weight.OnChangedAsObservable();
    }
}
