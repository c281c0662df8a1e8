namespace RALVALOR.Core.Models.StartingChoices
{
    public interface IStartingChoiceService
    {
    }
}
