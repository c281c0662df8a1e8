/*
 * Applies the game tick's speed and pause state to Unity's global Time.timeScale.
 */
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class TickInitializer : IInitializable
    {
        private readonly ITickService _tickService;
        
        [Inject]
        public TickInitializer(ITickService tickService)
        {
            _tickService = tickService;
        }

        public void Initialize()
        {
            Tick tick = _tickService.Tick;
            // Set from TimeScale at start, without checking IsPaused.
            Time.timeScale = tick.TimeScale;
            
            tick.OnSpeedChangedAsObservable().SmartObserveOnMainThread().Subscribe(_ =>
            {
                // While paused, speed changes are not applied, so time stays frozen at 0 until
                // resume.
                if (!tick.IsPaused)
                    Time.timeScale = tick.TimeScale;
            }).AddToScene();
            
            tick.OnPausedObservable().SmartObserveOnMainThread().Subscribe(_ =>
            {
                Time.timeScale = 0;
            }).AddToScene();
            
            tick.OnResumedAsObservable().SmartObserveOnMainThread().Subscribe(_ =>
            {
                // Resuming restores whatever TimeScale the tick holds now, including speed changes
                // made during the pause.
                Time.timeScale = tick.TimeScale;
            }).AddToScene();
        }
    }
}
