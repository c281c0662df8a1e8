namespace RALVALOR.Core.Models.Philosophies.Definitions
{
    public interface IPhilosophyDefinition
    {
    }
}
