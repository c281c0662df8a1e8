/*
 * Placeholder button used to pad a column to its fixed size. It carries the "empty" base class and
 * no image class, and its tooltip function returns an empty string. Its class-toggle observables
 * emit nothing, and clicking it does nothing.
 */
using System;
using UniRx;

namespace RALVALOR.Game.UI.Buildings
{
    public class EmptyBuildingButtonViewModel : IBuildingButtonViewModel
    {
        public string BaseClassName => "empty";

        public string ImageClassName => string.Empty;

        public IObservable<Func<string>> Description => Observable.Return<Func<string>>(() => string.Empty);

        public IObservable<Tuple<string, bool>> CannotBePlacedClassName => Observable.Empty<Tuple<string, bool>>();

        public IObservable<Tuple<string, bool>> HighlightClassName => Observable.Empty<Tuple<string, bool>>();

        public void Click()
        {
        }
    }
}
