namespace RALVALOR.Core.Models.Monument.Sacrificing
{
    public interface IMonumentSacrifice
    {
    }
}
