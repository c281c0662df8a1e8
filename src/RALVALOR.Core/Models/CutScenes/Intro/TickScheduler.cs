namespace RALVALOR.Core.Models.CutScenes.Intro
{
    public class TickScheduler
    {
    }
}
