using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Time
{
    /// <summary>
    /// The game's clock: the rounds of the run (one a tick) with their days and hours, the speed level, the player's
    /// pause and the forced pauses. Round 0 is the start of the run; the first tick makes it round 1.
    /// </summary>
    [Serializable]
    public class Tick
    {
        public const int RoundsPerHour = 20;
        public const int HoursPerDay = 24;
        public const int RoundsPerDay = RoundsPerHour * HoursPerDay;

        /// <summary>
        /// How long a tick lasts in game time (seconds); the world's tick loop waits this long between two ticks.
        /// </summary>
        public const float TickDuration = 0.5f;

        /// <summary>
        /// How fast the game runs at each speed level (level 1 is the first); the levels above
        /// <see cref="HighestNormalSpeedLevel"/> are for cheats only.
        /// </summary>
        public static readonly IReadOnlyList<float> Speeds = new[] { 1f, 2f, 3f, 10f };

        public const int HighestNormalSpeedLevel = 3;

        [SerializeField] private int round;
        [SerializeField] private int speedLevel = 1;

        private readonly List<ForcedPauseReason> _forcedPauseReasons = new();
        private readonly Subject<Tick> _timeChanged = new();
        private readonly Subject<Tick> _speedChanged = new();
        private readonly Subject<Tick> _forcedPauseChanged = new();
        private readonly ReactiveProperty<bool> _isPaused = new(false);
        private bool _pausedByPlayer;
        private float _fractionOfRound;

        public int Round => round;

        /// <summary>
        /// The round and how much of the next one has passed in game time, for what moves smoothly between ticks.
        /// </summary>
        public float RoundWithFraction => round + _fractionOfRound;

        public int Days => round.ToDay();

        public int Hours => round % RoundsPerDay / RoundsPerHour;

        public float FractionOfDayPassed => RoundWithFraction % RoundsPerDay / RoundsPerDay;

        public bool IsFirstRound => round <= 1;

        /// <summary>
        /// Whether this round ended a day (and starts the next one).
        /// </summary>
        public bool IsEndOfDay => round > 0 && round % RoundsPerDay == 0;

        public int SpeedLevel => speedLevel;

        public float Speed => Speeds[speedLevel - 1];

        /// <summary>
        /// How long a tick lasts in real time at the current speed: the time the world has to compute it.
        /// </summary>
        public float TickTime => TickDuration / Speed;

        /// <summary>
        /// Paused by the player or by a forced pause.
        /// </summary>
        public bool IsPaused => _isPaused.Value;

        public bool IsForcedPaused => _forcedPauseReasons.Count > 0;

        /// <summary>
        /// The latest forced pause that still holds, if any.
        /// </summary>
        public ForcedPauseReason? ForcedPauseReason => IsForcedPaused ? _forcedPauseReasons[^1] : null;

        /// <summary>
        /// How fast game time runs now: 0 while paused.
        /// </summary>
        public float TimeScale => IsPaused ? 0f : Speed;

        public bool CanPauseOrResume => !IsForcedPaused;

        public bool CanPause => !IsPaused;

        public bool CanResume => _pausedByPlayer && !IsForcedPaused;

        public bool CanIncreaseSpeedLevel => CanSetSpeedLevel(speedLevel + 1);

        public bool CanDecreaseSpeedLevel => CanSetSpeedLevel(speedLevel - 1);

        public bool NextSpeedLevelRequiresCheats => speedLevel + 1 > HighestNormalSpeedLevel;

        public bool PreviousSpeedLevelRequiresCheats => speedLevel - 1 > HighestNormalSpeedLevel;

        /// <summary>
        /// The next round: a tick of the world.
        /// </summary>
        public void Increment()
        {
            round++;
            _fractionOfRound = 0f;
            _timeChanged.OnNext(this);
        }

        /// <summary>
        /// Game time passing within the current round.
        /// </summary>
        public void Increment(float deltaTime)
        {
            _fractionOfRound = Mathf.Min(_fractionOfRound + deltaTime / TickDuration, 0.999f);
        }

        public void Pause()
        {
            _pausedByPlayer = true;
            UpdatePaused();
        }

        public void Resume()
        {
            _pausedByPlayer = false;
            UpdatePaused();
        }

        public void PauseOrResume()
        {
            if (!CanPauseOrResume)
            {
                return;
            }

            if (_pausedByPlayer)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

        public bool CanSetSpeedLevel(int level)
        {
            return level >= 1 && level <= Speeds.Count && level != speedLevel;
        }

        public void SetSpeedLevel(int level)
        {
            if (!CanSetSpeedLevel(level))
            {
                return;
            }

            speedLevel = level;
            _speedChanged.OnNext(this);
        }

        public void IncreaseSpeedLevel()
        {
            SetSpeedLevel(speedLevel + 1);
        }

        public void DecreaseSpeedLevel()
        {
            SetSpeedLevel(speedLevel - 1);
        }

        /// <summary>
        /// Pauses the game until the reason is lifted again; a reason given twice must be lifted twice.
        /// </summary>
        public void ForcePause(ForcedPauseReason reason)
        {
            _forcedPauseReasons.Add(reason);
            _forcedPauseChanged.OnNext(this);
            UpdatePaused();
        }

        public void ForceResume(ForcedPauseReason reason)
        {
            if (_forcedPauseReasons.Remove(reason))
            {
                _forcedPauseChanged.OnNext(this);
                UpdatePaused();
            }
        }

        /// <summary>
        /// Takes over the round and speed level of a restored tick.
        /// </summary>
        public void Restore(Tick restored)
        {
            round = restored.round;
            _fractionOfRound = 0f;
            _timeChanged.OnNext(this);
            SetSpeedLevel(restored.speedLevel);
        }

        public IObservable<Tick> OnTimeChangedAsObservable() => _timeChanged.StartWith(this);

        public IObservable<int> OnDayChangedAsObservable() => OnTimeChangedAsObservable().Select(tick => tick.Days).DistinctUntilChanged();

        public IObservable<Tick> OnSpeedChangedAsObservable() => _speedChanged.StartWith(this);

        /// <summary>
        /// Whether the game is paused, now and on every change.
        /// </summary>
        public IObservable<bool> OnStateChangedAsObservable() => _isPaused;

        public IObservable<Tick> OnPausedObservable() => _isPaused.Skip(1).Where(paused => paused).Select(_ => this);

        public IObservable<Tick> OnResumedAsObservable() => _isPaused.Skip(1).Where(paused => !paused).Select(_ => this);

        public IObservable<Tick> OnForcedPausedChangedAsObservable() => _forcedPauseChanged;

        private void UpdatePaused()
        {
            _isPaused.Value = _pausedByPlayer || IsForcedPaused;
        }
    }
}
