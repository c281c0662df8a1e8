/*
 * Base class for scene input managers. In LateUpdate it stores the unscaled time of each press of
 * the keys a subclass lists. Because Unity runs LateUpdate after every Update, a subclass's Update
 * still sees the previous press and can measure a double stroke.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Game
{
	public abstract class InputManager : MonoBehaviour
	{
		private readonly IDictionary<KeyCode, float> _timeSinceLastPressed = new Dictionary<KeyCode, float>();

		protected abstract KeyCode[] RecordTimingsFor { get; }
		
		private void LateUpdate()
		{
			RecordLastPressedTimings();
		}

		private void RecordLastPressedTimings()
		{
			if (!Input.anyKeyDown)
			{
				return;
			}

			for (var i = 0; i < RecordTimingsFor.Length; i++)
			{
				var keyCode = RecordTimingsFor[i];
				if (Input.GetKeyDown(keyCode))
				{
					_timeSinceLastPressed[keyCode] = Time.unscaledTime;
				}
			}
		}
        
		protected float GetTimeSinceLastPressed(KeyCode keyCode)
		{
			if (!_timeSinceLastPressed.TryGetValue(keyCode, out var getTimeSinceLastPressed))
			{
				// A key never recorded reports float.MaxValue, which fails any threshold.
				return float.MaxValue;
			}
			
			// A stored time that is not earlier than now also reports float.MaxValue, so it never
			// counts as a quick second press.
			if (getTimeSinceLastPressed >= Time.unscaledTime)
			{
				return float.MaxValue;
			}

			return Time.unscaledTime - getTimeSinceLastPressed;
		}
	}
}
