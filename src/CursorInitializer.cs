using UnityEngine;
using Zenject;

namespace RALVALOR.Game
{
	/// <summary>
	/// Initializes the game's mouse cursor.
	/// Note that the mouse is constrained to the game's window in Unity.
	/// </summary>
	public class CursorInitializer : IInitializable
	{
		public void Initialize()
		{
			// Confined keeps the pointer inside the game window without locking it in place.
			Cursor.lockState = CursorLockMode.Confined;
		}
	}
}
