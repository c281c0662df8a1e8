namespace RALVALOR.Core.Models.Philosophies.Definitions
{
    public class Philosophies
    {
    }
}
