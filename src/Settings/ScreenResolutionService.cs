/*
 * Tracks and applies the screen resolution, persisting it to player prefs in ResolutionExtensions'
 * string form. Initialize restores a stored resolution when it parses and appears in
 * Screen.resolutions; otherwise it keeps the current resolution if listed, or switches to the
 * listed resolution with the most pixels. Each resolution applied here uses full-screen window
 * mode with the resolution's refresh-rate ratio.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Users;
using RALVALOR.Core.Util.Logging;
using UnityEngine;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.Settings
{
    public class ScreenResolutionService : IScreenResolutionService, IInitializable
    {
        private readonly static Logger Logger = LoggerFactory.GetLogger(typeof(ScreenResolutionService));
        private readonly IPlayerPrefsRepository _playerPrefsRepository;

        [Inject]
        public ScreenResolutionService(IPlayerPrefsRepository playerPrefsRepository)
        {
            _playerPrefsRepository = playerPrefsRepository;
        }

        public Resolution SelectedScreenResolution { get; private set; }
        /// <summary>
        /// A new list built from Screen.resolutions on each access.
        /// </summary>
        public IList<Resolution> ScreenResolutions => Screen.resolutions.ToList();

        public void SetScreenResolution(Resolution resolution)
        {
            // Equal to the current selection: nothing is logged, saved or applied.
            if (resolution.Equals(SelectedScreenResolution))
            {
                return;
            }
            
            Logger.LogInfo($"Setting screen resolution to {resolution}");
            SelectedScreenResolution = resolution;
            PersistResolution(resolution);
            UpdateResolution(resolution);
        }

        private void PersistResolution(Resolution resolution)
        {
            _playerPrefsRepository.SetString(PlayerPrefsKey.ScreenResolution, resolution.ToPersistenceString());
            _playerPrefsRepository.Save();
        }

        private static void UpdateResolution(Resolution resolution)
        {
            Screen.SetResolution(resolution.width, resolution.height, FullScreenMode.FullScreenWindow, resolution.refreshRateRatio);
        }

        public void Initialize()
        {
            if (_playerPrefsRepository.HasKey(PlayerPrefsKey.ScreenResolution))
            {
                bool isValidResolutionString =
                    ResolutionExtensions.TryParse(_playerPrefsRepository.GetString(PlayerPrefsKey.ScreenResolution), out Resolution persistedResolution);
                // Evaluated even when parsing failed, against the default Resolution; the
                // condition below requires both results.
                bool isSupportedResolution = ScreenResolutions.Contains(persistedResolution);
                if (isValidResolutionString && isSupportedResolution)
                {
                    Logger.LogInfo($"Found existing resolution {persistedResolution}");
                    SelectedScreenResolution = persistedResolution;
                    // Applied but not re-saved, since the value was just read from prefs.
                    UpdateResolution(persistedResolution);
                    return;
                }
            }

            // Reached when no resolution is stored, or the stored one failed to parse or isn't
            // listed.
            Resolution currentResolution = Screen.currentResolution;
            bool isSelectedResolutionSupported = ScreenResolutions.Contains(currentResolution);
            if (!isSelectedResolutionSupported)
            {
                Logger.LogInfo($"Current resolution {currentResolution} is not supported anymore");
                // Highest pixel count wins, and OrderByDescending keeps list order among ties, so
                // the earliest listed wins; First throws if Screen.resolutions is empty.
                Resolution bestAvailableResolution = ScreenResolutions.OrderByDescending(r => r.GetPixels()).First();
                // Goes through SetScreenResolution so the choice is logged, saved and applied.
                SetScreenResolution(bestAvailableResolution);
            }
            else
            {
                Logger.LogInfo($"Current resolution {currentResolution} is supported and therefore persisted");
                // Recorded and saved but not reapplied, since the screen already uses it.
                SelectedScreenResolution = currentResolution;
                PersistResolution(currentResolution);
            }
        }
    }
}
