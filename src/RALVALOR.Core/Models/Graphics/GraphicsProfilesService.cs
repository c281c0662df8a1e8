using RALVALOR.Core.Models.Graphics.Profiles;
using RALVALOR.Core.Models.Light;
using UniRx;

namespace RALVALOR.Core.Models.Graphics
{
    /// <summary>
    /// Puts the night profile in effect at night and the day profile at the other times of day.
    /// </summary>
    public class GraphicsProfilesService : IGraphicsProfilesService
    {
        public GraphicsProfilesService(GraphicsProfilesData data, ISunlightService sunlightService)
        {
            sunlightService.OnTimeOfDayChangedAsObservable()
                .Subscribe(timeOfDay => EffectiveProfile.Apply(timeOfDay == TimeOfDay.Night ? data.Night : data.Day));
        }

        public EffectiveGraphicsProfile EffectiveProfile { get; } = new();
    }
}
