namespace RALVALOR.Core.Models.StartingChoices.Options
{
    public class StartingChoiceOptionDefinitions
    {
    }
}
