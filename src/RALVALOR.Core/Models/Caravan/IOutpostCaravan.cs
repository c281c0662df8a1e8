namespace RALVALOR.Core.Models.Caravan
{
    public interface IOutpostCaravan
    {
    }
}
