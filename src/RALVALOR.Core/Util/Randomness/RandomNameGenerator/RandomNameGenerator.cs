namespace RALVALOR.Core.Util.Randomness.RandomNameGenerator
{
    public class RandomNameGenerator
    {
    }
}
