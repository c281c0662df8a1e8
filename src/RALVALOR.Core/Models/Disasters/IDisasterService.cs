namespace RALVALOR.Core.Models.Disasters
{
    public interface IDisasterService
    {
    }
}
