namespace RALVALOR.Core.Models.Animals
{
    public class Antelope
    {
    }
}
