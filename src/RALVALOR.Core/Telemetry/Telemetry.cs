namespace RALVALOR.Core.Telemetry
{
    public enum TelemetryEventName
    {
        GameStarted,
        RunStarted,
        RunStartOfDay
    }

    public class TelemetryEvent
    {
        public TelemetryEvent(TelemetryEventName name, object payload = null)
        {
            Name = name;
            Payload = payload;
        }

        public TelemetryEventName Name { get; }

        /// <summary>
        /// What the event tells besides its name, if anything.
        /// </summary>
        public object Payload { get; }
    }

    public interface ITelemetryService
    {
        void SendEvent(TelemetryEvent telemetryEvent);
    }

    /// <summary>
    /// Sends the game's telemetry events to AccelByte, on behalf of the player.
    /// </summary>
    public class AccelByteTelemetryService : ITelemetryService
    {
        private readonly AccelByteSdkWrapper _sdk;
        private readonly Users.UserService _userService;

        public AccelByteTelemetryService(AccelByteSdkWrapper sdk, Users.UserService userService)
        {
            _sdk = sdk;
            _userService = userService;
        }

        public void SendEvent(TelemetryEvent telemetryEvent)
        {
            _sdk.Send(_userService.UserId, telemetryEvent.Name.ToString(), telemetryEvent.Payload);
        }
    }
}
