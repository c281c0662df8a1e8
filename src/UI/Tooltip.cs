/*
 * Shows a tooltip's text on a VisualElement that tooltips of different TooltipType share, and the
 * type stored on that element decides which of them may show or hide it. Text comes from a
 * supplied function. It is cached until Refresh and only pulled while the tooltip is active. The
 * element starts hidden and is visible only while the tooltip is active and its text is not blank.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine;
using UnityEngine.UIElements;
using Label = UnityEngine.UIElements.Label;

namespace RALVALOR.Game.UI
{
	public class Tooltip
	{
		private static int _numberOfActiveTooltips;

		public string Name { private get; set; }

		private readonly TooltipType _type;
		private readonly VisualElement _visualElement;
		private readonly Label _label;

		private Func<string> _textFunc;

		private bool _active;
		private string _textCache;

		public Tooltip(TooltipType type, VisualElement visualElement, Func<string> textFunc)
		{
			_type = type;
			_visualElement = visualElement;
			_textFunc = textFunc;

			_label = _visualElement.Q<Label>("label");
			_visualElement.visible = false;
		}

		public void Hide()
		{
			if (!_active)
			{
				return;
			}

			// This is cleared before the ownership check, so a tooltip blocked by another type
			// still counts as hidden and can be shown again later.
			_active = false;
			if (!CanShowOrHide)
			{
				return;
			}

			Text = string.Empty;
			_visualElement.ClearTooltipType();
		}

		public void Show()
		{
			if (_active)
			{
				return;
			}

			if (!CanShowOrHide)
			{
				return;
			}

			_active = true;
			UpdateText();
			_visualElement.SetTooltipType(_type);
		}

		public void Refresh()
		{
			// The cache is dropped even when inactive, so the next Show recomputes the text.
			_textCache = null;

			if (!_active)
			{
				return;
			}

			UpdateText();
		}

		public void Refresh(Func<string> textFunc)
		{
			_textFunc = textFunc;
			Refresh();
		}

		private void UpdateText()
		{
			if (_textCache == null)
			{
				_textCache = _textFunc();
			}

			Text = _textCache;
		}

		private string Text
		{
			set
			{
				var text = value.Trim();
				_label.text = text;
				_visualElement.visible = _active && !string.IsNullOrWhiteSpace(text);
				_visualElement.parent.BringToFront();
			}
		}

		private bool CanShowOrHide
		{
			get
			{
				var typeReference = _visualElement.GetTooltipType();
				// Acting is allowed when no type is stored or this type is not greater than the
				// stored one. For example, a stored value of 2 lets types up to 2 act.
				return typeReference == null || _type <= typeReference.Value;
			}
		}
	}
}
