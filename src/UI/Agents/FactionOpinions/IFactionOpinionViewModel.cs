using System;

namespace RALVALOR.Game.UI.Agents.FactionOpinions {
    /// <summary>
    /// Faction opinion view model: observable text and existence flag, a description function, and
    /// an icon class name.
    /// </summary>
    public interface IFactionOpinionViewModel {
        IObservable<string> Text { get; }
        IObservable<bool> Exists { get; }
        Func<string> Description { get; }
        string IconClassName { get; }
    }
}
