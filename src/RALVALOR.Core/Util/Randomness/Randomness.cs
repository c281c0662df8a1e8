namespace RALVALOR.Core.Util.Randomness
{
    public class Randomness
    {
    }
}
