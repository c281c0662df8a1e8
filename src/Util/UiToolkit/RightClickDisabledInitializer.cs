/*
 * Finds the given element and its descendants that carry the right-click-disabled class and calls
 * DisableRightClickForInputManager on each. The subscriptions it returns are gathered into one
 * disposable that releases them all.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class RightClickDisabledInitializer
	{
		public static IDisposable Initialize(VisualElement visualElement)
		{
			var disposables = new CompositeDisposable();
			var builder = visualElement.Query();
			builder = builder.Class("right-click-disabled");

			foreach (var element in builder.Build())
			{
				element
					.DisableRightClickForInputManager()
					.AddTo(disposables);
			}

			return disposables;
		}
	}
}
