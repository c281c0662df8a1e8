using System;
using RALVALOR.Core.Localization;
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

        public static LocaKey ToNameLocaKey(this MapMode mapMode)
        {
            return new LocaKey(TableReferenceId.Hud, $"map-mode.{mapMode}.name");
        }
    }
}
