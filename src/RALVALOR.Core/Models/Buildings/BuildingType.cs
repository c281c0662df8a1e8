/*
 * Lists the building types and derives from each one its localization keys, style class, sound
 * events, produced resource and upgrade category. Several of these are built from the member's
 * name, so renaming a member changes its string keys, its style class and whether it matches an
 * upgrade category.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;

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
            // For LumberCamp the key is "building.LumberCamp.name" in the buildings table.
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
            // Asks the shared localizer instance whether the lore key exists, so the answer
            // follows the loaded tables rather than this code.
            return LocalizerInstanceHolder.Instance.Exists(value.ToLoreLocaKey());
        }

        public static LocaKey ToLoreLocaKey(this BuildingType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building.{value}.lore");
        }

        /// <summary>
        /// The style-sheet class of the building's icon and image.
        /// </summary>
        public static string ToUssClassName(this BuildingType value)
        {
            // The member name, converted by ToKebabCase, behind a "building-" prefix.
            return $"building-{value.ToKebabCase()}";
        }

        public static FabricEventName ToFabricAmbienceEventName(this BuildingType value)
        {
            // The same ambience event for every type; the value is not used.
            return FabricEventName.BuildingAmbience;
        }

        public static FabricEventName ToFabricSelectEventName(this BuildingType value)
        {
            // Likewise the same select event for every type.
            return FabricEventName.BuildingSelected;
        }

        /// <summary>
        /// What a staffed building of the type makes, as its name says (none for the others).
        /// </summary>
        public static ResourceType? ToProducedResourceType(this BuildingType value)
        {
            // Hunter's hall and crop farm both make food. The Tinkery's research points count as a
            // resource here, and the next two methods tell that case apart from the others.
            return value switch
            {
                BuildingType.LumberCamp => ResourceType.Wood,
                BuildingType.StonePit => ResourceType.Stone,
                BuildingType.HuntersHall or BuildingType.CropFarm => ResourceType.Food,
                BuildingType.CopperOreMine => ResourceType.CopperOre,
                BuildingType.CopperFurnace => ResourceType.Copper,
                BuildingType.YellowMedicineFarm => ResourceType.MedicineYellow,
                BuildingType.RedMedicineFarm => ResourceType.MedicineRed,
                BuildingType.GreenMedicineFarm => ResourceType.MedicineGreen,
                BuildingType.Excavation => ResourceType.Relic,
                BuildingType.Tinkery => ResourceType.ResearchPoints,
                _ => null
            };
        }

        public static bool HasProduction(this BuildingType value)
        {
            // Tinkery maps to research points and gives false, LumberCamp gives true, and Church,
            // which has no mapping, gives false.
            return value.ToProducedResourceType() is { } type && type != ResourceType.ResearchPoints;
        }

        public static bool HasResearch(this BuildingType value)
        {
            // A type with no mapping compares null with research points and gives false.
            return value.ToProducedResourceType() == ResourceType.ResearchPoints;
        }

        public static BuildingTaskModifiers GetTaskModifiers(this BuildingType value, BuildingsModifiers modifiers)
        {
            return modifiers.GetTaskModifiers(value);
        }

        public static object GetModifiers(this BuildingType value, BuildingsModifiers modifiers)
        {
            return modifiers.GetModifiers(value);
        }

        /// <summary>
        /// The upgrade category named after the building type, if there is one.
        /// </summary>
        public static BuildingUpgradeCategory? ToBuildingUpgradeCategory(this BuildingType value)
        {
            // Matches by the member's name, case-sensitively; a type without a category of the
            // same name gives null.
            return Enum.TryParse(value.ToString(), out BuildingUpgradeCategory category) ? category : null;
        }
    }
}
