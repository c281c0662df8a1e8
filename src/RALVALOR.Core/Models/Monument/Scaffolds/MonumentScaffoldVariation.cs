namespace RALVALOR.Core.Models.Monument.Scaffolds
{
    /// <summary>
    /// The looks of the scaffolds (a prefab each). The values come with the monument's data.
    /// </summary>
    public enum MonumentScaffoldVariation
    {
        Low,
        High
    }
}
