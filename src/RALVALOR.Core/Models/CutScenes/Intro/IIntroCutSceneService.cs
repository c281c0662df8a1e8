namespace RALVALOR.Core.Models.CutScenes.Intro
{
    public interface IIntroCutSceneService
    {
    }
}
