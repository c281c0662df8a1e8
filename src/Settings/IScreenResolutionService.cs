/*
 * Lists the available screen resolutions, reports the selected one, and sets a new resolution.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Game.Settings {
    public interface IScreenResolutionService {
        Resolution SelectedScreenResolution { get; }
        
        IList<Resolution> ScreenResolutions { get; }
        
        void SetScreenResolution(Resolution resolution);
    }
}
