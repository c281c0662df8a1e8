/*
 * Named layer numbers with explicit values running from 0 through 12 without gaps.
 */
namespace RALVALOR.Game.Unity {
    public enum LayerId {
        Default = 0,
        TransparentFX = 1,
        IgnoreRaycast = 2,
        Water = 3,
        UI = 4,
        Agent = 5,
        Building = 6,
        AgentsStage = 7,
        Camera = 8,
        Decoration = 9,
        Animals = 10,
        MacroTiles = 11,
        WorldUI = 12
    }
}
