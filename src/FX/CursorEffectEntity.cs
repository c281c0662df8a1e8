/*
 * Swaps the system cursor image between two inspector-set textures when the left mouse button goes
 * down and comes back up, drawing both with the same hotspot.
 */
using UnityEngine;

namespace RALVALOR.Game.FX {
	public class CursorEffectEntity : MonoBehaviour {
		[SerializeField]
		private Texture2D defaultCursorTextured;

		[SerializeField]
		private Texture2D mouseDownCursorTextured;

		[SerializeField]
		private Vector2 hotspot;

		void Update() {
			if (Input.GetMouseButtonDown(0)) {
				Cursor.SetCursor(mouseDownCursorTextured, hotspot, CursorMode.Auto);
			} else if (Input.GetMouseButtonUp(0)) {
				Cursor.SetCursor(defaultCursorTextured, hotspot, CursorMode.Auto);
			}
		}
	}
}
