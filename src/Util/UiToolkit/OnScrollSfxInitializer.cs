/*
 * Posts the page-turn sound event for every wheel event on each ScrollView found under the element
 * when this is called; ScrollViews added later are not covered.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class OnScrollSfxInitializer
	{
		public static IDisposable Initialize(VisualElement visualElement)
		{
			var disposables = new CompositeDisposable();

			visualElement
				.Query<ScrollView>()
				.Build()
				.ForEach(scrollView =>
				{
					scrollView.RegisterCallback<WheelEvent>(PlayScrollSound);
					// Unregistering works because delegates made from the same static method
					// compare equal.
					Disposable.Create(() => scrollView.UnregisterCallback<WheelEvent>(PlayScrollSound))
						.AddTo(disposables);
				});

			return disposables;
		}

		private static void PlayScrollSound(WheelEvent evt)
		{
			FabricEventManager.PostEvent(FabricEventName.UiTurnPage);
		}
	}
}
