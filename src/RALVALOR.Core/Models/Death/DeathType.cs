namespace RALVALOR.Core.Models.Death
{
    public enum DeathType
    {
        Shadow,
        Water,
        Tentacle,
    }
}
