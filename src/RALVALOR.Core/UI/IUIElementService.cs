/*
 * Declares how windows and panels are shown, hidden and toggled by UIElementId, which are visible,
 * which opened last, and streams of those changes.
 */
using System;

namespace RALVALOR.Core.UI
{
    public interface IUIElementService
    {
        bool AnyUiElementShown { get; }
        UIElementId LastOpenedUiElement { get; }
        bool IsVisible(UIElementId uiElementId);
        void ShowUiElement(UIElementId uiElementId);
        void HideUiElement(UIElementId uiElementId);
        void ToggleUiElement(UIElementId uiElementId);
        /// <summary>
        /// The implementation returns false when nothing is shown and so nothing was hidden.
        /// </summary>
        bool TryHideLastUiElement();
        void SetCanBeToggled(UIElementId uiElementId, bool value);
        IObservable<UIElementId> OnUIElementShownAsObservable();
        IObservable<UIElementId> OnUIElementHiddenAsObservable();
        IObservable<bool> OnUIElementStateChangedAsObservable(UIElementId uiElementId);
    }
}
