/*
 * Attaches hover tooltips to UI elements, all sharing the one tooltip element registered through
 * SetupGlobalTooltip, which has to be called before tooltips are created because each manipulator
 * receives that element at construction. An element gets at most one TooltipManipulator: creation
 * looks up the one stored on the element and, if found, only swaps in the new text function. The
 * observable overload creates the manipulator on the first emitted text function and refreshes it
 * on each later one.
 */
using System;
using JetBrains.Annotations;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Tooltip = RALVALOR.Game.UI.Tooltip;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class TooltipExtensions
	{
		/// <summary>
		/// Static, so it is shared by every binding; a later SetupGlobalTooltip call affects only
		/// manipulators created afterwards.
		/// </summary>
		private static VisualElement _toolTip;

		public static void SetupGlobalTooltip(this VisualElement tooltip)
		{
			_toolTip = tooltip;
		}

		[MustUseReturnValue]
		public static IDisposable BindTooltip(this VisualElement element, IObservable<Func<string>> tooltipFunc, bool showTooltipIfDisabled = false)
		{
			// Captured by the subscription so every emission after the first reuses the same
			// manipulator.
			TooltipManipulator tooltipManipulator = null;

			return tooltipFunc
				.SmartObserveOnMainThread()
				.Subscribe(value =>
				{
					if (tooltipManipulator == null)
					{
						tooltipManipulator = CreateTooltipManipulator(element, value, showTooltipIfDisabled);
					}
					else
					{
						tooltipManipulator.Refresh(value);
					}
				});
		}

		/// <summary>
		/// Returns no handle: the manipulator stays attached until its element is detached from a
		/// panel.
		/// </summary>
		public static void BindTooltip(this VisualElement element, Func<string> tooltipFunc, bool showTooltipIfDisabled = false)
		{
			CreateTooltipManipulator(element, tooltipFunc, showTooltipIfDisabled);
		}

		private static TooltipManipulator CreateTooltipManipulator(
			VisualElement element,
			Func<string> value,
			bool showTooltipIfDisabled)
		{
			var existingTooltipManipulator = element.GetTooltipManipulator();

			if (existingTooltipManipulator != null)
			{
				existingTooltipManipulator.Refresh(value);
				return existingTooltipManipulator;
			}

			var tooltipName = CreateTooltipName(element);

			var tooltipManipulator = new TooltipManipulator(_toolTip, value, showTooltipIfDisabled)
			{
				Tooltip =
				{
					Name = tooltipName,
				},
			};

			element.AddManipulator(tooltipManipulator);
			// Refreshed once after being attached and before it is stored on the element.
			tooltipManipulator.Refresh();

			element.SetTooltipManipulator(tooltipManipulator);
			return tooltipManipulator;
		}

		/// <summary>
		/// The template id wins over the element's name: a TemplateContainer named "x" built from
		/// template "y" gets "y", and an unnamed element that is not a template gets an empty name.
		/// </summary>
		private static string CreateTooltipName(VisualElement element)
		{
			var tooltipName = string.Empty;

			if (!string.IsNullOrEmpty(element.name))
			{
				tooltipName = element.name;
			}

			if (element is TemplateContainer templateContainer)
			{
				tooltipName = templateContainer.templateId;
			}

			return tooltipName;
		}
	}
}
