using System;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// Something of the map that light falls on.
    /// </summary>
    public interface ILightable
    {
        /// <summary>
        /// How much light falls on it: 0 is dark.
        /// </summary>
        int LightIntensity { get; }

        /// <summary>
        /// The new intensity at each change.
        /// </summary>
        IObservable<int> OnLightChangedAsObservable();
    }
}
