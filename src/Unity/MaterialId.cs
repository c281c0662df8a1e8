/*
 * Named material ids with explicit values. No member uses 13, so Water is 12 and QuadrantBorder
 * 14. Value order matches declaration order, running from SpriteLitDefault 0 to Vegetation 18.
 */
namespace RALVALOR.Game.Unity {
    public enum MaterialId {
        SpriteLitDefault = 0,
        SpriteUnlitDefault = 1,
        ShadowCasting = 2,
        MedicineResourcesMushrooms = 3,
        MedicineResourcesToads = 4,
        MedicineResourcesPoppies = 5,
        Building = 6,
        BuildingUnlit = 7,
        Agent = 8,
        FogOfWarExplored = 9,
        FogOfWarHidden = 10,
        FogOfWarHiddenStrategyView = 11,
        Water = 12,
        QuadrantBorder = 14,
        Tiles = 15,
        MacroTiles = 16,
        WorldIcon = 17,
        Vegetation = 18
    }
}
