using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Buildings
{
    public enum BuildingType
    {
        AssemblyMachine,
        Beacon,
        Brewery,
        BucketEscalator,
        Church,
        CopperFurnace,
        CopperOreMine,
        CropFarm,
        CropField,
        Dragline,
        Excavation,
        Excavator,
        ExplorerPlatform,
        FireCircle,
        FloodBarrier,
        FoodTruck,
        GTV,
        Granary,
        GreenMedicineFarm,
        HuntersHall,
        Inn,
        LumberCamp,
        Mine,
        MinelayerLoader,
        OutpostFire,
        PopcornMachine,
        Radio,
        RedMedicineFarm,
        RefinedSquallMachine,
        ShepherdsGateway,
        Shower,
        SpiritLodge,
        SquallCasino,
        SquallMachine,
        Stage,
        Stockpile,
        StonePit,
        TPool,
        Tent,
        TheFire,
        Tinkery,
        TradePost,
        Wall,
        WatchTower,
        YellowMedicineFarm
    }

    public static class BuildingTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this BuildingType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this BuildingType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building.{value}.description");
        }

        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which BuildingType values have one).
        /// </summary>
        public static bool HasLore(this BuildingType value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToLoreLocaKey());
        }

        public static LocaKey ToLoreLocaKey(this BuildingType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building.{value}.lore");
        }
    }
}
