/*
 * Builds the localization key for a graphics quality's display name in the UnityOptions table from
 * the enum member's name, so a member Medium would give graphicsQualities.Medium.name.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Users;
using UnityEngine;

namespace RALVALOR.Game.Settings
{
    public static class GraphicsQualityExtensions
    {
        public static LocaKey ToNameLocaKey(this GraphicsQuality graphicsQuality)
        {
            return new LocaKey(TableReferenceId.UnityOptions, $"graphicsQualities.{graphicsQuality.ToString()}.name");
        }
    }
}
