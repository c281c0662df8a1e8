namespace RALVALOR.Core.Models.Tutorials
{
    public interface ITutorialsService
    {
    }
}
