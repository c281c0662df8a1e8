/*
 * Exposes one building's shepherd's gateway state to its view. Every member except
 * IsShepherdsGatewayBuilding casts the building without a check. Those members therefore need that
 * check to be true first, as the view ensures.
 */
using System;
using JetBrains.Annotations;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.ShepherdsGateway
{
    [UsedImplicitly]
    public class ShepherdsGatewayViewModel
    {
        private readonly IBuilding _building;

        public ShepherdsGatewayViewModel(IBuilding building)
        {
            _building = building;
        }

        public bool IsShepherdsGatewayBuilding => _building is IShepherdsGateway;

        private IShepherdsGateway ShepherdsGateway => (IShepherdsGateway)_building;

        /// <summary>
        /// Works as a toggle. It starts the trip when CanStart is true. Otherwise it stops the trip
        /// only while the status is GoingToShepherd. In any other status the click is ignored and
        /// no sound plays.
        /// </summary>
        public void Click()
        {
            if (ShepherdsGateway.CanStart)
            {
                FabricEventManager.PostEvent(FabricEventName.PlayMenuGatewayClick);
                ShepherdsGateway.StartGoingToTheShepherd();
            }
            else if (ShepherdsGateway.Status == ShepherdsGatewayStatus.GoingToShepherd)
            {
                FabricEventManager.PostEvent(FabricEventName.PlayMenuGatewayClick);
                ShepherdsGateway.StopGoingToTheShepherd();
            }
        }

        /// <summary>
        /// Emits the current status first and then each change, skipping repeats. Each status maps
        /// to "gate-" plus its kebab-cased name, which the view's prefix predicate relies on.
        /// </summary>
        public IObservable<string> StatusClassName => ShepherdsGateway
            .OnStatusChangedAsObservable()
            .StartWith(ShepherdsGateway.Status)
            .DistinctUntilChanged()
            .Select(status => $"gate-{status.ToKebabCase()}");

        /// <summary>
        /// The emitted value is ignored. Cooldown is read fresh from the building on each signal
        /// and localized as a timespan.
        /// </summary>
        public IObservable<string> CooldownText => ShepherdsGateway
            .OnCooldownChangedAsObservable()
            .StartWith()
            .Select(_ => ShepherdsGateway.Cooldown)
            .Localize(cooldown => cooldown.LocalizeTimespan());
    }
}
