namespace RALVALOR.Core.Telemetry
{
    public enum TelemetryEventName
    {
        GameStarted
    }

    public class TelemetryEvent
    {
        public TelemetryEvent(TelemetryEventName name)
        {
            Name = name;
        }

        public TelemetryEventName Name { get; }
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
            _sdk.Send(_userService.UserId, telemetryEvent.Name.ToString());
        }
    }
}
