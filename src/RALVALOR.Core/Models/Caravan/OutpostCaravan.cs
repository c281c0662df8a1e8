namespace RALVALOR.Core.Models.Caravan
{
    public class OutpostCaravan
    {
    }
}
