using RALVALOR.Core;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game
{
	/// <summary>
	/// Initializes the target frame rate.
	/// </summary>
	public class FrameRateInitializer : IInitializable
	{
		public void Initialize()
		{
			// Unity can ignore this target while vSync is enabled in quality settings.
			Application.targetFrameRate = GameSettings.TargetFrameRate;
		}
	}
}
