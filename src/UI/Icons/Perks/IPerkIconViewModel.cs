/*
 * Perk icon view model: name, class name, hidden flag, and an observable description function.
 */
using System;
using RALVALOR.Core.Models.Perks.Definitions;
using UnityEngine;

namespace RALVALOR.Game.UI.Icons.Perks {
    public interface IPerkIconViewModel {
        IObservable<Func<string>> Description { get; }
        string Name { get; }
        string ClassName { get; }
        bool IsHidden { get; }
    }
}
