namespace RALVALOR.Core.Models.Acts
{
    public interface IActService
    {
    }
}
