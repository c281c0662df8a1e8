using System.Collections.Generic;

namespace RALVALOR.Core.Time
{
    public interface ITickService
    {
        Tick Tick { get; }
    }

    /// <summary>
    /// The game's clock: its speed level, the player's pause and the forced pauses.
    /// </summary>
    public class Tick
    {
        /// <summary>
        /// How fast the game runs at each speed level (level 1 is the first); the levels above
        /// <see cref="HighestNormalSpeedLevel"/> are for cheats only.
        /// </summary>
        public static readonly IReadOnlyList<float> Speeds = new[] { 1f, 2f, 3f, 10f };

        public const int HighestNormalSpeedLevel = 3;

        private readonly HashSet<ForcedPauseReason> _forcedPauseReasons = new();

        public int SpeedLevel { get; private set; } = 1;

        public bool IsPaused { get; private set; }

        public bool IsForcedPaused => _forcedPauseReasons.Count > 0;

        /// <summary>
        /// How fast game time runs now: 0 while paused.
        /// </summary>
        public float TimeScale => IsPaused || IsForcedPaused ? 0f : Speeds[SpeedLevel - 1];

        public bool CanPauseOrResume => !IsForcedPaused;

        public bool CanIncreaseSpeedLevel => CanSetSpeedLevel(SpeedLevel + 1);

        public bool CanDecreaseSpeedLevel => CanSetSpeedLevel(SpeedLevel - 1);

        public bool NextSpeedLevelRequiresCheats => SpeedLevel + 1 > HighestNormalSpeedLevel;

        public bool PreviousSpeedLevelRequiresCheats => SpeedLevel - 1 > HighestNormalSpeedLevel;

        public void PauseOrResume()
        {
            if (CanPauseOrResume)
            {
                IsPaused = !IsPaused;
            }
        }

        public bool CanSetSpeedLevel(int speedLevel)
        {
            return speedLevel >= 1 && speedLevel <= Speeds.Count && speedLevel != SpeedLevel;
        }

        public void SetSpeedLevel(int speedLevel)
        {
            if (CanSetSpeedLevel(speedLevel))
            {
                SpeedLevel = speedLevel;
            }
        }

        public void IncreaseSpeedLevel()
        {
            SetSpeedLevel(SpeedLevel + 1);
        }

        public void DecreaseSpeedLevel()
        {
            SetSpeedLevel(SpeedLevel - 1);
        }

        public void ForcePause(ForcedPauseReason reason)
        {
            _forcedPauseReasons.Add(reason);
        }

        public void ForceResume(ForcedPauseReason reason)
        {
            _forcedPauseReasons.Remove(reason);
        }
    }
}
