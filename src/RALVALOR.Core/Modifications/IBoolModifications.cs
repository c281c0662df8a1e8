namespace RALVALOR.Core.Modifications
{
    public interface IBoolModifications
    {
    }
}
