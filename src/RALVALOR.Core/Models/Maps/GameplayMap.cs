namespace RALVALOR.Core.Models.Maps
{
    public class GameplayMap
    {
    }
}
