namespace RALVALOR.Core.Models.Cohesion
{
    public interface ICohesionService
    {
    }
}
