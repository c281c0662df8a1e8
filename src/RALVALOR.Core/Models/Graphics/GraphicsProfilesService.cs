using System.Linq;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Graphics.Profiles;
using RALVALOR.Core.Models.Light;
using UniRx;

namespace RALVALOR.Core.Models.Graphics
{
    /// <summary>
    /// Puts the profile of the disaster that lasts in effect, if it has one; else the night profile at night and the
    /// day profile at the other times of day. The sun shines as the time of day lets it, in a disaster too.
    /// </summary>
    public class GraphicsProfilesService : IGraphicsProfilesService
    {
        public GraphicsProfilesService(GraphicsProfilesData data, ISunlightService sunlightService, IDisasterService disasterService)
        {
            sunlightService.OnTimeOfDayChangedAsObservable()
                .CombineLatest(disasterService.OnDisasterStateChangedAsObservable().StartWith((Type: default(DisasterType), IsActive: false)),
                    (timeOfDay, disaster) => (Profile: disaster.IsActive && data.Disasters.FirstOrDefault(entry => entry.Disaster == disaster.Type) is { } profile
                        ? profile.Profile
                        : timeOfDay == TimeOfDay.Night ? data.Night : data.Day, Sun: timeOfDay.ToLightIntensity()))
                .DistinctUntilChanged()
                .Subscribe(look => EffectiveProfile.Apply(look.Profile, look.Sun));
        }

        public EffectiveGraphicsProfile EffectiveProfile { get; } = new();
    }
}
