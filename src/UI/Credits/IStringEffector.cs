/*
 * Exposes a Start method and an observable string value.
 */
using System;

namespace RALVALOR.Game.UI.Credits {
    public interface IStringEffector {
        void Start();
        IObservable<string> Value { get; }
    }
}
