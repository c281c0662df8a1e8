namespace RALVALOR.Core.Models.Disasters
{
    public interface IDisasterStage
    {
    }
}
