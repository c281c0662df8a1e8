namespace RALVALOR.Core.Localization
{
    public interface IBasicTrait
    {
    }
}
