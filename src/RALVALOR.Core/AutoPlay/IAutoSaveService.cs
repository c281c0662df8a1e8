namespace RALVALOR.Core.AutoPlay
{
    public interface IAutoSaveService
    {
    }
}
