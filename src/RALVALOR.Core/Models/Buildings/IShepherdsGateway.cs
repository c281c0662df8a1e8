using System;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A gateway through which the tribe goes to the shepherd; after each trip it cools down.
    /// </summary>
    public interface IShepherdsGateway : IBuilding
    {
        ShepherdsGatewayStatus Status { get; }

        bool CanStart { get; }

        /// <summary>
        /// The ticks left until the gateway can be used again.
        /// </summary>
        float Cooldown { get; }

        void StartGoingToTheShepherd();

        void StopGoingToTheShepherd();

        IObservable<ShepherdsGatewayStatus> OnStatusChangedAsObservable();

        IObservable<float> OnCooldownChangedAsObservable();
    }
}
