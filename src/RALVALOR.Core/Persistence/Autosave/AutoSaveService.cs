using Cysharp.Threading.Tasks;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Persistence.Autosave
{
    public interface IAutoSaveService
    {
        UniTask Tick(Tick tick);
    }

    /// <summary>
    /// Saves the run at the end of every day, every third day or every week, as the player chose.
    /// </summary>
    public class AutoSaveService : IAutoSaveService
    {
        private readonly IAutoSaveOptionRepository _autoSaveOptionRepository;
        private readonly IWorldSaveGameService _worldSaveGameService;

        public AutoSaveService(IAutoSaveOptionRepository autoSaveOptionRepository, IWorldSaveGameService worldSaveGameService)
        {
            _autoSaveOptionRepository = autoSaveOptionRepository;
            _worldSaveGameService = worldSaveGameService;
        }

        public async UniTask Tick(Tick tick)
        {
            int days = _autoSaveOptionRepository.SelectedAutoSaveOption.ToDays();
            if (days > 0 && tick.IsEndOfDay && tick.Round / Time.Tick.RoundsPerDay % days == 0)
            {
                await _worldSaveGameService.Save(true);
            }
        }
    }
}
