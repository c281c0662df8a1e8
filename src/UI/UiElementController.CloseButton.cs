/*
 * Hooks CloseButtonClicked to an element named "close-button" under Root; if there is no such
 * button, nothing is wired.
 */
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI
{
	public abstract partial class UiElementController
	{
		private void InitializeCloseButton()
		{
			var closeButton = Root.Q<Button>("close-button");

			if (closeButton != null)
			{
				closeButton.clicked += CloseButtonClicked;
			}
		}
	}
}
