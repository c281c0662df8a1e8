/*
 * Uses BindHover on each Button found under the element when this is called, posting the highlight
 * sound event only if that button is enabled in the hierarchy; disposing the result disposes every
 * binding made.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class OnHoverSfxInitializer
	{
		public static IDisposable Initialize(VisualElement visualElement)
		{
			var disposables = new CompositeDisposable();

			visualElement
				.Query<Button>()
				.Build()
				.ForEach(button => button
					.BindHover(() => PlayHoverSound(button))
					.AddTo(disposables));

			return disposables;
		}

		private static void PlayHoverSound(Button button)
		{
			if (button.enabledInHierarchy)
			{
				FabricEventManager.PostEvent(FabricEventName.UI_HighlightButton_Selected);
			}
		}
	}
}
