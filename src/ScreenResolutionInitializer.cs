/*
 * At startup, requests 1920x1080 in maximized-window mode. Helpers for 2560x1440 and for the last
 * supported resolution use the same mode.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game
{
	public class ScreenResolutionInitializer : IInitializable
	{
		public void Initialize()
		{
			SetToFullHdResolution();
		}
		
		private static void SetBackToOriginalResolution()
		{
			// Unity sorts Screen.resolutions from lowest to highest width, so Last picks the
			// widest supported mode.
			var defaultResolution = Screen.resolutions.Last();
			Screen.SetResolution(defaultResolution.width, defaultResolution.height, FullScreenMode.MaximizedWindow);
		}
		
		private static void SetToScreenCaptureResolution()
		{
			Screen.SetResolution(2560, 1440, FullScreenMode.MaximizedWindow);
		}
		
		private static void SetToFullHdResolution()
		{
			Screen.SetResolution(1920, 1080, FullScreenMode.MaximizedWindow);
		}
	}
}
