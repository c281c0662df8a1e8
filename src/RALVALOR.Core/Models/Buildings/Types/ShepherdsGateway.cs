/*
 * Runs the gateway through a cycle driven by Tick: Ready, then GoingToShepherd after
 * StartGoingToTheShepherd, then Cooldown once the journey's ticks run out, then Ready again when
 * the cooldown reaches zero. The tick that ends the journey spawns the definition's number of
 * animals at the gateway's centre through the animal service and fires the finished stream.
 * StopGoingToTheShepherd returns to Ready with no animals and no cooldown. Status and cooldown are
 * reactive properties, so observers see each change.
 */
using System;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;
using UniRx;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The way to the shepherd goes through the gateway; at its end the shepherd sends animals back through it, for
    /// the hunters, and the gateway cools down.
    /// </summary>
    public class ShepherdsGateway : Building, IShepherdsGateway, IDestroyableBuilding, ITickingBuilding
    {
        private readonly ShepherdsGatewayDefinition _definition;
        private readonly ReactiveProperty<ShepherdsGatewayStatus> _status = new(ShepherdsGatewayStatus.Ready);
        private readonly ReactiveProperty<float> _cooldown = new();
        private readonly Subject<Unit> _finished = new();
        private readonly IAnimalService _animalService;
        /// <summary>
        /// Set only when a journey starts, so the count left by a stopped journey is overwritten on
        /// the next start.
        /// </summary>
        private int _ticksToShepherd;

        public ShepherdsGateway(Position center, QuadrantId quadrantId, ITileWater water,
            ShepherdsGatewayDefinition definition, IAnimalService animalService)
            : base(BuildingType.ShepherdsGateway, center, quadrantId, water)
        {
            _definition = definition;
            _animalService = animalService;
        }

        public ShepherdsGatewayStatus Status => _status.Value;

        public bool CanStart => Status == ShepherdsGatewayStatus.Ready;

        public float Cooldown => _cooldown.Value;

        public void StartGoingToTheShepherd()
        {
            if (CanStart)
            {
                _ticksToShepherd = _definition.JourneyDurationInTicks;
                _status.Value = ShepherdsGatewayStatus.GoingToShepherd;
            }
        }

        /// <summary>
        /// Calls the way off; the gateway is ready again at once.
        /// </summary>
        public void StopGoingToTheShepherd()
        {
            if (Status == ShepherdsGatewayStatus.GoingToShepherd)
            {
                _status.Value = ShepherdsGatewayStatus.Ready;
            }
        }

        public void Tick(IResourceStorage account)
        {
            // The count drops before it is compared: with a duration of 3 the ticks leave 2, 1, 0,
            // and the third tick finishes; a duration of 0 or less finishes on the first tick.
            if (Status == ShepherdsGatewayStatus.GoingToShepherd && --_ticksToShepherd <= 0)
            {
                // The cooldown first drops on the tick after this one, because the cooldown branch
                // is an else of this one.
                _cooldown.Value = _definition.CooldownInTicks;
                _status.Value = ShepherdsGatewayStatus.Cooldown;
                for (int animal = 0; animal < _definition.Animals; animal++)
                {
                    _animalService.Spawn(Center);
                }

                _finished.OnNext(Unit.Default);
            }
            else if (Status == ShepherdsGatewayStatus.Cooldown && --_cooldown.Value <= 0)
            {
                // Clamps the value, since a cooldown of 0 or less has already dropped below zero
                // at this point.
                _cooldown.Value = 0;
                _status.Value = ShepherdsGatewayStatus.Ready;
            }
        }

        public IObservable<ShepherdsGatewayStatus> OnStatusChangedAsObservable()
        {
            // Skip(1) drops the value the reactive property replays on subscribe, so subscribers
            // get only later changes.
            return _status.Skip(1);
        }

        public IObservable<float> OnCooldownChangedAsObservable()
        {
            // Unlike the status stream, this one also gives the current cooldown on subscribe.
            return _cooldown;
        }

        /// <summary>
        /// The way to the shepherd reached its end.
        /// </summary>
        public IObservable<Unit> OnFinishedAsObservable()
        {
            return _finished;
        }
    }
}
