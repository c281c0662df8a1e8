using RALVALOR.Core.Time;

namespace RALVALOR.Core.Telemetry
{
    public interface IMainSceneTelemetryService
    {
        void SendRunStartedEvent();
        void SendRunStartOfDayEvent(Tick tick);
    }

    /// <summary>
    /// The telemetry events of a run: its start and the start of each of its days.
    /// </summary>
    public class MainSceneTelemetryService : IMainSceneTelemetryService
    {
        private readonly ITelemetryService _telemetryService;

        public MainSceneTelemetryService(ITelemetryService telemetryService)
        {
            _telemetryService = telemetryService;
        }

        public void SendRunStartedEvent()
        {
            _telemetryService.SendEvent(new TelemetryEvent(TelemetryEventName.RunStarted));
        }

        public void SendRunStartOfDayEvent(Tick tick)
        {
            _telemetryService.SendEvent(new TelemetryEvent(TelemetryEventName.RunStartOfDay, new { day = tick.Days }));
        }
    }
}
