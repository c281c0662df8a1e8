/*
 * Wraps one telemetry event in an AccelByte TelemetryBody with its name, user id and payload,
 * hands it to GameTelemetry.Send, and logs the outcome from the result callback.
 */
using AccelByte.Api;
using RALVALOR.Core.Util.Logging;

namespace RALVALOR.Core.Telemetry
{
    /// <summary>
    /// Hands telemetry events to the AccelByte SDK.
    /// </summary>
    public class AccelByteSdkWrapper
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(AccelByteSdkWrapper));

        public void Send(string userId, string eventName, object payload)
        {
            // The callback only logs the result and Send returns nothing, so the caller never
            // learns whether the event went out.
            GameTelemetry.Send(new TelemetryBody(eventName, userId) { Payload = payload }, result =>
            {
                if (result.IsSuccess)
                {
                    Logger.LogDebug($"Telemetry event {eventName} sent");
                }
                else
                {
                    Logger.LogWarning($"Telemetry event {eventName} was not sent: {result.Error}");
                }
            });
        }
    }
}
