using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Core.UI
{
    /// <summary>
    /// The overlays the map can show.
    /// </summary>
    public enum MapMode
    {
        Strategy,
        BehaviourMap,
        FireCoverage,
        LocustMap
    }

    public static class MapModeExtensions
    {
        public static KeyCode ToKeyCode(this MapMode mapMode)
        {
            return mapMode switch
            {
                MapMode.Strategy => KeyCode.Tab,
                MapMode.BehaviourMap => KeyCode.V,
                MapMode.FireCoverage => KeyCode.X,
                MapMode.LocustMap => KeyCode.L,
                _ => throw new ArgumentOutOfRangeException(nameof(mapMode), mapMode, null)
            };
        }

        /// <summary>
        /// Made with the class, as the string checks look for the keys the code holds.
        /// </summary>
        private static readonly Dictionary<MapMode, LocaKey> NameLocaKeys = Enums.GetValues<MapMode>()
            .ToDictionary(mapMode => mapMode, mapMode => new LocaKey(TableReferenceId.Hud, $"map-mode.{mapMode}.name"));

        public static LocaKey ToNameLocaKey(this MapMode mapMode)
        {
            return NameLocaKeys[mapMode];
        }
    }
}
