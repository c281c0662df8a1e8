/*
 * Tutorial condition view model: observable caption and fulfilled class-name pair.
 */
using System;

namespace RALVALOR.Game.UI.Tutorial {
    public interface ITutorialStepConditionViewModel {
        IObservable<Tuple<string, bool>> FulfilledClassName { get; }
        IObservable<string> Caption { get; }
    }
}
