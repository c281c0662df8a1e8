namespace RALVALOR.Core.Models.Death
{
    /// <summary>
    /// What takes a member: a tentacle of the shadow (of the dark) or of the water.
    /// </summary>
    public enum DeathType
    {
        Shadow,
        Water,

        Tentacle = Shadow
    }
}
