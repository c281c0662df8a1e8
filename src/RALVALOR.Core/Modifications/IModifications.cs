namespace RALVALOR.Core.Modifications
{
    public interface IModifications
    {
    }
}
