namespace RALVALOR.Core.Balancings
{
    public class Modifiers
    {
    }
}
