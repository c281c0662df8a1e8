/*
 * Helpers that tie a disposable to a view's lifetime and attach a view's template root to a parent
 * element.
 */
using System;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI
{
	public static class ViewExtensions
	{
		public static T AddTo<T>(this T disposable, IView view) where T : IDisposable
		{
			view.AddDisposable(disposable);
			return disposable;
		}
		
		public static void Add(this VisualElement element, IView view)
		{
			element.Add(view.TemplateRoot);
		}
	}
}
