namespace RALVALOR.Core.Models.CutScenes.Intro.Subtitles
{
    public class IntroCutSceneSubtitles
    {
    }
}
