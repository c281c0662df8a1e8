/*
 * Makes each TextField in the given tree blink its cursor by toggling a transparent-cursor class
 * every 500 ms once the field gains focus. Only focus-gained events start the blinking, and the
 * returned disposable ends the focus subscriptions.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class TextFieldBlinkingCursor
	{
		public static IDisposable Initialize(VisualElement visualElement)
		{
			var disposable = new CompositeDisposable();
			var textFields = visualElement.Query<TextField>().Build();

			foreach (var textField in textFields)
			{
				Adjust(textField)
					.AddTo(disposable);
			}

			return disposable;
		}

		private static IDisposable Adjust(TextField textField)
		{
			IVisualElementScheduledItem scheduled = null;

			void Start(bool _)
			{
				// Removing the class first makes the cursor visible as soon as focus arrives.
				textField.RemoveFromClassList("transparent-cursor");

				// The schedule is created on first focus only; later focuses delay it with
				// ExecuteLater(500) instead of adding a second timer, so the cursor stays visible
				// for 500 ms before the next toggle.
				if (scheduled == null)
				{
					scheduled = textField.schedule
						.Execute(() => { textField.ToggleInClassList("transparent-cursor"); })
						.StartingIn(500)
						.Every(500);
				}
				else
				{
					scheduled.ExecuteLater(500);
				}
			}

			return textField
				.OnFocusOverAsObservable()
				.Where(focused => focused)
				.Subscribe(Start);
		}
	}
}
