/*
 * Declares the localization manager's locale-change event and its key checks. The extension turns
 * that event into an observable that emits Unit on every locale change, for as long as a
 * subscription lasts.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Localization
{
    public delegate void SelectedLocaleChangedHandler();

    public interface ILocalizationManager
    {
        event SelectedLocaleChangedHandler OnSelectedLocaleChanged;
        void ListUnusedKeys(TableReferenceId tableReferenceId, Predicate<string> restriction = null);
        void ValidateLocalizationKey(LocaKey locaKey);
    }

    public static class LocalizationManagerExtensions
    {
        public static IObservable<Unit> OnSelectedLocaleChangedAsObservable(this ILocalizationManager localizationManager)
        {
            // Each observer's Unit callback is wrapped in a parameterless handler, which is added
            // to the event on subscribe and removed on dispose.
            return Observable.FromEvent<SelectedLocaleChangedHandler, Unit>(
                h => () => h(Unit.Default),
                h => localizationManager.OnSelectedLocaleChanged += h,
                h => localizationManager.OnSelectedLocaleChanged -= h);
        }
    }
}
