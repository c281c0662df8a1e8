namespace RALVALOR.Core.Models.Monument.Altar
{
    public interface IMonumentAltar
    {
    }
}
