namespace RALVALOR.Core.Models.Philosophies
{
    public interface IPhilosophy
    {
    }
}
