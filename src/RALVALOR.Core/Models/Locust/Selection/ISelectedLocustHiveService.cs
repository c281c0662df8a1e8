using RALVALOR.Core.Models.Locust.Hives;

namespace RALVALOR.Core.Models.Locust.Selection
{
    public interface ISelectedLocustHiveService
    {
        void Select(ILocustHive hive);
    }
}
