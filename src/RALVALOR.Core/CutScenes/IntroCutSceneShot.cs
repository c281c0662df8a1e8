/*
 * Lists the intro cut scene's two shots and gives each the localization key of its subtitle in the
 * Content table.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.CutScenes
{
    public enum IntroCutSceneShot
    {
        Exodus,
        Arrival
    }

    public static class IntroCutSceneShotExtensions
    {
        public static LocaKey ToSubtitleLocaKey(this IntroCutSceneShot value)
        {
            // Arrival yields "intro-cut-scene-shot.Arrival.subtitle", so renaming a member changes
            // its key.
            return new LocaKey(TableReferenceId.Content, $"intro-cut-scene-shot.{value}.subtitle");
        }
    }
}
