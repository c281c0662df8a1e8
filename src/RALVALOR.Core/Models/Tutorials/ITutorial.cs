namespace RALVALOR.Core.Models.Tutorials
{
    public interface ITutorial
    {
    }
}
