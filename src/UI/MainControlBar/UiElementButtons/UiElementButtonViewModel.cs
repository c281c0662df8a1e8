/*
 * Drives one button that opens or closes a UI panel. A click shows or hides the panel through the
 * UI element service and plays a matching sound. The highlight stream maps to a class flag, and
 * the tooltip joins the panel's localized name with its hotkey when it has one.
 */
using System;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.MainControlBar.UiElementButtons
{
    public class UiElementButtonViewModel
    {
        private readonly IObservable<bool> _highlight;
        private readonly IUIElementService _uiElementService;
        public UIElementId UIElementId { get; }

        public UiElementButtonViewModel(UIElementId uiElementId,
            IObservable<bool> highlight,
            IUIElementService uiElementService)
        {
            UIElementId = uiElementId;
            _highlight = highlight;
            _uiElementService = uiElementService;
        }

        /// <summary>
        /// Visibility is read at click time, so the button follows the service's state even if the
        /// panel was opened another way. The fold-in sound plays when hiding and the fold-out sound
        /// when showing.
        /// </summary>
        public void Toggle()
        {
            if (_uiElementService.IsVisible(UIElementId))
            {
                FabricEventManager.PostEvent(FabricEventName.TimelineFoldIn);
                _uiElementService.HideUiElement(UIElementId);
            }
            else
            {
                FabricEventManager.PostEvent(FabricEventName.TimelineFoldOut);
                _uiElementService.ShowUiElement(UIElementId);
            }
        }

        public IObservable<Tuple<string, bool>> HighlightClassName =>
            _highlight.Select(value => Tuple.Create("highlight", value));

        public Func<string> Description => () => UIElementId.ToNameLocaKey().Localize().ToWhite() + HotKey;

        /// <summary>
        /// A panel whose key code is Tab gets the suffix " (Tab)"; a panel with no key code gets
        /// nothing appended.
        /// </summary>
        private string HotKey
        {
            get
            {
                KeyCode? keyCode = UIElementId.ToKeyCode();
                return keyCode.HasValue ? $" ({keyCode.Value})" : string.Empty;
            }
        }
    }
}
