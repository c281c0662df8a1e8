namespace RALVALOR.Core.Models.Monument.Districts
{
    public interface IMonumentDistrict
    {
    }
}
