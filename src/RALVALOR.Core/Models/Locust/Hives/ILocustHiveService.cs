namespace RALVALOR.Core.Models.Locust.Hives
{
    public interface ILocustHiveService
    {
    }
}
