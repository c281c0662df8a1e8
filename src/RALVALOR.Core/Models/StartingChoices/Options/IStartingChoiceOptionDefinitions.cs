namespace RALVALOR.Core.Models.StartingChoices.Options
{
    public interface IStartingChoiceOptionDefinitions
    {
    }
}
