namespace RALVALOR.Core.Models.Buildings.Types
{
    public class CropField
    {
    }
}
