/*
 * Ties tooltips to reactive sources. The text is refreshed once at once and again on each
 * emission, and the tooltip is hidden when a GameObject is disabled. Each method returns the
 * subscription.
 */
using System;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace RALVALOR.Game.UI
{
	public static class TooltipBindingExtensions
	{
		public static IDisposable BindRefresh(this Tooltip tooltip, IObservable<Unit> observable)
		{
			return observable.SmartObserveOnMainThread().StartWith(Unit.Default).Subscribe(_ => tooltip.Refresh());
		}

		public static IDisposable BindHideToGameObjectDisable(this Tooltip tooltip, GameObject gameObject)
		{
			return gameObject.OnDisableAsObservable().Subscribe(_ => tooltip.Hide());
		}
	}
}
