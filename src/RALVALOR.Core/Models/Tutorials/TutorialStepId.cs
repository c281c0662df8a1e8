/*
 * Step ids, each mapped to a HUD table key such as tutorial-step.BuildTent.description.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Tutorials
{
    public enum TutorialStepId
    {
        Welcome,
        BuildTent,
        BuildLumberCamp,
        BuildHuntersHall
    }

    public static class TutorialStepIdExtensions
    {
        public static LocaKey ToDescriptionLocaKey(this TutorialStepId value)
        {
            // The enum member's name goes into the key, so renaming a member changes its key.
            return new LocaKey(TableReferenceId.Hud, $"tutorial-step.{value}.description");
        }
    }
}
