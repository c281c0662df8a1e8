namespace RALVALOR.Core.Models.Tutorials.Conditions
{
    public class TutorialStepBuildingCondition
    {
    }
}
