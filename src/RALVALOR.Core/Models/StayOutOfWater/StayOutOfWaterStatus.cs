namespace RALVALOR.Core.Models.StayOutOfWater
{
    public enum StayOutOfWaterStatus
    {
        Warning,
        Danger,
        Active,
    }
}
