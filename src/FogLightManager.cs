/*
 * Makes the attached object sway and pulse every frame. Its z rotation and its x and y scale each
 * follow a sine of scaled game time, with its own period, around a fixed base value.
 */
using UnityEngine;

namespace RALVALOR.Game
{
	public class FogLightManager : MonoBehaviour
	{
		private const int Speed = 4;
		private const float MaxRotationAngle = 5;
		private const float StartAngle = 2.5f;
		private const int RotationSpeed = 100;
		private const float MaxXScaling = 2;
		private const int XScalingSpeed = 150;
		private const float StartXScale = 5.4f;
		private const float MaxYScaling = 1.0f;
		private const int YScalingSpeed = 200;
		private const float StartYScale = 2.5f;
		
		private void Update () 
		{
			var t = Time.time * Speed;
			
			// With t = 4·Time.time, the sine argument is t·π/100, so one full swing takes 50 s and
			// the angle moves between -7.5° and 2.5°. The same math gives x scale from 3.4 to 7.4
			// over 75 s and y scale from 1.5 to 3.5 over 100 s.
			float zRotation = MaxRotationAngle * Mathf.Sin(t * (Mathf.PI / RotationSpeed)) - StartAngle;
			transform.rotation = Quaternion.Euler(0f, 0f, zRotation);
			
			float xScaling = MaxXScaling * Mathf.Sin(t * (Mathf.PI / XScalingSpeed)) + StartXScale;
			float yScaling = MaxYScaling * Mathf.Sin(t * (Mathf.PI / YScalingSpeed)) + StartYScale;
			transform.localScale = new Vector3(xScaling, yScaling, 1.0f);
		}
	}
}
