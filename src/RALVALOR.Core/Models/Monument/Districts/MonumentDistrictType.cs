using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Monument.Districts
{
    /// <summary>
    /// The districts of the monument, one per resource the builders bring.
    /// </summary>
    public enum MonumentDistrictType
    {
        Copper,
        Food,
        Relic,
        Stone,
        Wood
    }

    public static class MonumentDistrictTypeExtensions
    {
        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which MonumentDistrictType values have one).
        /// </summary>
        public static bool HasLoca(this MonumentDistrictType value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToNameLocaKey());
        }

        public static LocaKey ToNameLocaKey(this MonumentDistrictType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"monument-district.{value}.name");
        }

        public static ResourceType ToResourceType(this MonumentDistrictType value)
        {
            return Enum.Parse<ResourceType>(value.ToString());
        }

        /// <summary>
        /// The relics go into the cloud above the monument; the other districts raise constructs.
        /// </summary>
        public static bool HasConstructs(this MonumentDistrictType value)
        {
            return value != MonumentDistrictType.Relic;
        }

        public static FabricEventName ToFabricConstructEventName(this MonumentDistrictType value)
        {
            return FabricEventName.MonumentConstructPlaced;
        }
    }
}
