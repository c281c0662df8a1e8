namespace RALVALOR.Core.Models.Monument
{
    public interface IMonument
    {
    }
}
