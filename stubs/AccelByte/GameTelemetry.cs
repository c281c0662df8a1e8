// Stand-in for the AccelByte SDK's game telemetry: there is no AccelByte server here, so the events are
// received and kept in this process instead of being sent. See README.md.
using System;
using System.Collections.Generic;

namespace AccelByte.Api
{
    public class TelemetryBody
    {
        public TelemetryBody(string eventName, string userId)
        {
            EventName = eventName;
            UserId = userId;
        }

        public string EventName { get; }
        public string UserId { get; }

        /// <summary>What the event tells besides its name (serialized as JSON by the SDK); may be null.</summary>
        public object Payload { get; init; }
    }

    public class Result
    {
        public bool IsSuccess { get; init; }
        public string Error { get; init; }
    }

    public static class GameTelemetry
    {
        private static readonly List<TelemetryBody> Received = new();

        /// <summary>The events received so far, oldest first.</summary>
        public static IReadOnlyList<TelemetryBody> Events => Received;

        public static void Send(TelemetryBody body, Action<Result> callback)
        {
            if (string.IsNullOrEmpty(body.EventName))
            {
                callback(new Result { IsSuccess = false, Error = "An event needs a name" });
                return;
            }

            Received.Add(body);
            callback(new Result { IsSuccess = true });
        }
    }
}
