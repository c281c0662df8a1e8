/*
 * Exposes the available cheats and whether cheats are enabled.
 */
using System.Collections.Generic;

namespace RALVALOR.Game.Cheats {
    public interface ICheatService {
        IEnumerable<Cheat> Cheats { get; }
        bool Enabled { get; }
    }
}
