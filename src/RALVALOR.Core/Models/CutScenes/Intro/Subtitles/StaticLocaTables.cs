using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.CutScenes.Intro.Subtitles
{
    /// <summary>
    /// The string tables of the intro cut scene's texts.
    /// </summary>
    public static class StaticLocaTables
    {
        public const TableReferenceId UI = TableReferenceId.UI;
    }
}
