namespace RALVALOR.Core.Models.Animals
{
    public enum OxAnimation
    {
        Walk,
        Stand,
        GetFabricSwitchValue,
    }
}
