namespace RALVALOR.Core.Balancings
{
    public class BasicTraitsBalancing
    {
    }
}
