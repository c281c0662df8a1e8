namespace RALVALOR.Core.Models.Tutorials.Definitions
{
    public class Tutorials
    {
    }
}
