namespace RALVALOR.Core.Models.Maps
{
    public interface IMap
    {
    }
}
