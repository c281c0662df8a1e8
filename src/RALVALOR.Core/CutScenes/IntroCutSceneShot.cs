using RALVALOR.Core.Localization;

namespace RALVALOR.Core.CutScenes
{
    public enum IntroCutSceneShot
    {

    }

    public static class IntroCutSceneShotExtensions
    {
        public static LocaKey ToSubtitleLocaKey(this IntroCutSceneShot value)
        {
            return new LocaKey(TableReferenceId.Content, $"intro-cut-scene-shot.{value}.subtitle");
        }
    }
}
