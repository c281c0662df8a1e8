/*
 * Gives an agent's game object its sound behaviour. Posted sounds are dropped while the agent is
 * hidden, a walking-surface switch follows the tile nearest the agent and that tile's water level,
 * and whispers play at random. Start builds the surface pipeline once and reads Agent, so Agent
 * must be set before then. Update drives the whisper timer every frame.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities
{
    public class AgentVariationEntity : MonoBehaviour
    {
        [Header("Whispers")]
        [SerializeField] private float whisperInterval = 1f;
        /// <summary>
        /// Chance per attempt, from 0 to 1, tested by Evaluate.
        /// </summary>
        [SerializeField] private float whisperChance = 0.1f;

        [Inject] private ITileService _tileService = null!;
        private float _lastWhisperAttempt;
        
        [ManualInjectIntoPrefab] public Agent Agent {
            private get;
            set;
        }

        public void PlaySound(FabricEventName eventName)
        {
            if (Agent.Visibility.Status == VisibilityStatus.Hidden) return;
            
            FabricEventManager.PostEvent(eventName, gameObject);
        }

        public IInteractableEntity? InteractableEntity {
            private get;
            set;
        }
        public GameObject? InteractedGameObject {
            private get;
            set;
        }

        public void Interact()
        {
            InteractableEntity?.Interact(gameObject, InteractedGameObject);
        }
        
        private void Start()
        {
            Agent
                .OnClosestPositionChangedAsObservable()
                .Select(position =>
                {
                    // Each new closest position is mapped to a stream that emits its tile on every
                    // water-level change. Switch drops the stream of the previous tile, so only
                    // the tile under the agent now is followed.
                    ITile tile = _tileService.Get(position);
                    return tile.TileWater
                        .OnWaterLevelChangedAsObservable()
                        .Select(_ => tile);
                })
                .Switch()
                .Select(tile => tile.ToFabricWalkingSurfaceTypeSwitchValue())
                .DistinctUntilChanged()
                .SmartObserveOnMainThread()
                .Subscribe(switchValue => { FabricEventManager.SetSwitch(FabricSwitchName.WalkingSurface, switchValue.ToString(), gameObject); })
                .AddTo(this);
        }

        private void Update()
        {
            DoWhisper();
        }

        private void DoWhisper()
        {
            // An attempt runs only once Time.time has passed the last attempt plus the interval.
            if (_lastWhisperAttempt + whisperInterval >= Time.time) return;

            // The stored time carries the jitter. With an interval of 1 and an attempt at time 5
            // that draws -0.1, 4.9 is stored, so the next attempt comes on the first frame after
            // 5.9.
            _lastWhisperAttempt = Time.time + Random.Range(-whisperInterval * .2f, whisperInterval * .2f);

            // A failed roll still uses up the attempt, so whispers come at most about once per
            // interval.
            if (!whisperChance.Evaluate()) return;
            
            FabricEventManager.PostEvent(FabricEventName.AgentWhisper, gameObject);
        }
    }
}
