namespace RALVALOR.Core.Models.Graphics
{
    public class Graphics
    {
    }
}
