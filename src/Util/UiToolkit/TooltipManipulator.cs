/*
 * Mouse manipulator that shows its Tooltip while the pointer is over the target and hides it when
 * the pointer leaves. Showing is skipped for a target disabled in the hierarchy unless
 * showTooltipIfDisabled was set. On detach from a panel it hides the tooltip, clears the
 * manipulator stored on the target and drops both target and Tooltip, after which the Refresh
 * methods do nothing because of their null-conditional calls.
 */
using System;
using RALVALOR.Game.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public class TooltipManipulator : MouseManipulator
	{
		/// <summary>
		/// Set to null on detach, so callers holding the manipulator must expect a null Tooltip
		/// afterwards.
		/// </summary>
		public Tooltip Tooltip { get; private set; }
		private readonly bool _showTooltipIfDisabled;

		public TooltipManipulator(VisualElement tooltip, Func<string> tooltipFunc, bool showTooltipIfDisabled)
		{
			_showTooltipIfDisabled = showTooltipIfDisabled;
			Tooltip = new Tooltip(TooltipType.UI, tooltip, tooltipFunc);
		}

		public void Refresh()
		{
			Tooltip?.Refresh();
		}

		public void Refresh(Func<string> textFunc)
		{
			Tooltip?.Refresh(textFunc);
		}

		protected override void RegisterCallbacksOnTarget()
		{
			target.RegisterCallback<MouseOverEvent>(OnMouseOver);
			target.RegisterCallback<MouseOutEvent>(OnMouseOut);
			target.RegisterCallback<DetachFromPanelEvent>(OnDetachFromPanelEvent);
		}

		protected override void UnregisterCallbacksFromTarget()
		{
			target.UnregisterCallback<MouseOverEvent>(OnMouseOver);
			target.UnregisterCallback<MouseOutEvent>(OnMouseOut);
			target.UnregisterCallback<DetachFromPanelEvent>(OnDetachFromPanelEvent);
		}

		private void OnMouseOut(MouseOutEvent evt)
		{
			Tooltip.Hide();
		}

		private void OnMouseOver(MouseOverEvent evt)
		{
			if (!_showTooltipIfDisabled && !target.enabledInHierarchy)
				return;

			Tooltip.Show();
		}
		
		private void OnDetachFromPanelEvent(DetachFromPanelEvent evt)
		{
			Tooltip.Hide();
			// Clearing the stored manipulator lets CreateTooltipManipulator build a new one if the
			// element is bound again.
			target.SetTooltipManipulator(null);
			target = null;
			Tooltip = null;
		}
	}
}
