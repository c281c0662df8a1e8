namespace RALVALOR.Core.Modifications
{
    public class Modification
    {
    }
}
