namespace RALVALOR.Core.Models.Quadrants
{
    public interface ICurrentQuadrantService
    {
    }
}
