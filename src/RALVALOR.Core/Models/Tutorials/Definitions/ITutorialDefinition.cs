namespace RALVALOR.Core.Models.Tutorials.Definitions
{
    public interface ITutorialDefinition
    {
    }
}
