namespace RALVALOR.Core.Models.Locust.Hives
{
    /// <summary>
    /// Why a locust hive is gone: the tribe destroyed it, or the hives were cleared (the wave left with them).
    /// </summary>
    public enum LocustHiveDestroyReason
    {
        PlayerAction,
        Cleared
    }
}
