namespace RALVALOR.Core.Balancings.Buildings.HuntersHall
{
    public class HuntersHallModifiers
    {
    }
}
