/*
 * Keeps the shown windows in a list in opening order, so the last entry is the one
 * TryHideLastUiElement closes, and reports every actual show or hide through two subjects. An
 * element is in the list at most once. The set of blocked elements affects only ToggleUiElement;
 * ShowUiElement and HideUiElement ignore it. The per-element state stream is built from the two
 * subjects.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.UI
{
    /// <summary>
    /// Which windows are shown, in the order they were opened (the last one is closed first).
    /// </summary>
    public class UIElementService : IUIElementService
    {
        private readonly List<UIElementId> _shown = new();
        private readonly HashSet<UIElementId> _notToggleable = new();
        private readonly Subject<UIElementId> _onShown = new();
        private readonly Subject<UIElementId> _onHidden = new();

        public bool AnyUiElementShown => _shown.Count > 0;

        /// <summary>
        /// Throws when nothing is shown, so check AnyUiElementShown first, as TryHideLastUiElement
        /// does.
        /// </summary>
        public UIElementId LastOpenedUiElement => _shown[^1];

        public bool IsVisible(UIElementId uiElementId)
        {
            return _shown.Contains(uiElementId);
        }

        public void ShowUiElement(UIElementId uiElementId)
        {
            // Showing a visible element neither emits again nor moves it to the end; it keeps its
            // earlier place in the closing order.
            if (IsVisible(uiElementId))
            {
                return;
            }

            _shown.Add(uiElementId);
            _onShown.OnNext(uiElementId);
        }

        public void HideUiElement(UIElementId uiElementId)
        {
            // Remove returns false for an element that is not shown, so hiding it twice emits only
            // once.
            if (_shown.Remove(uiElementId))
            {
                _onHidden.OnNext(uiElementId);
            }
        }

        public void ToggleUiElement(UIElementId uiElementId)
        {
            if (_notToggleable.Contains(uiElementId))
            {
                return;
            }

            if (IsVisible(uiElementId))
            {
                HideUiElement(uiElementId);
            }
            else
            {
                ShowUiElement(uiElementId);
            }
        }

        public bool TryHideLastUiElement()
        {
            if (!AnyUiElementShown)
            {
                return false;
            }

            HideUiElement(LastOpenedUiElement);
            return true;
        }

        public void SetCanBeToggled(UIElementId uiElementId, bool value)
        {
            if (value)
            {
                _notToggleable.Remove(uiElementId);
            }
            else
            {
                _notToggleable.Add(uiElementId);
            }
        }

        public IObservable<UIElementId> OnUIElementShownAsObservable()
        {
            return _onShown;
        }

        public IObservable<UIElementId> OnUIElementHiddenAsObservable()
        {
            return _onHidden;
        }

        public IObservable<bool> OnUIElementStateChangedAsObservable(UIElementId uiElementId)
        {
            // Starts with the current visibility, then true or false for each later show or hide
            // of this element only.
            return _onShown.Where(id => id == uiElementId).Select(_ => true)
                .Merge(_onHidden.Where(id => id == uiElementId).Select(_ => false))
                .StartWith(IsVisible(uiElementId));
        }
    }
}
