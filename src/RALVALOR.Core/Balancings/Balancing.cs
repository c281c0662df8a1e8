namespace RALVALOR.Core.Balancings
{
    public class Balancing
    {
    }
}
