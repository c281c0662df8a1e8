/*
 * Six directions as single-bit flags, so they combine: NE | W is 1 + 16 = 17, and None is 0.
 */
using System;

namespace RALVALOR.Game.Entities.FogOfWar {
    [Flags]
    public enum Dir {
        None,
        NE = 1 << 0,
        E = 1 << 1,
        SE = 1 << 2,
        SW = 1 << 3,
        W = 1 << 4,
        NW = 1 << 5
    }
}
