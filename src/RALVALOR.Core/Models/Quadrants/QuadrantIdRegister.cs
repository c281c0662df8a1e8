namespace RALVALOR.Core.Models.Quadrants
{
    public class QuadrantIdRegister
    {
    }
}
