/*
 * Riot and panic meter view model. It has a fixed title and observables for meter height and
 * description. It also has class names for needle direction, needle color and meter color.
 */
using System;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Tribe.RiotAndPanic {
    public interface IRiotAndPanicViewModel {
        string Title { get; }
        IObservable<StyleLength> MeterHeight { get; }
        IObservable<Func<string>> MeterDescription { get; }
        IObservable<string> NeedleUpDownClassName { get; }
        IObservable<string> NeedleColorClassName { get; }
        IObservable<string> MeterColorClassName { get; }
    }
}
