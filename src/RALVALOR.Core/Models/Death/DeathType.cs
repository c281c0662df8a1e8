namespace RALVALOR.Core.Models.Death
{
    /// <summary>
    /// What takes a member: the shadow of the dark, the water or a tentacle.
    /// </summary>
    public enum DeathType
    {
        Shadow,
        Water,
        Tentacle
    }
}
