namespace RALVALOR.Core.Models.Run
{
    /// <summary>
    /// The run being played: how long it has been played, over all the sessions it was continued in.
    /// </summary>
    public class Run
    {
        private float _playTimeBeforeStart;
        private float? _startedAt;

        public float RunPlayTimeInSeconds =>
            _playTimeBeforeStart + (_startedAt.HasValue ? UnityEngine.Time.realtimeSinceStartup - _startedAt.Value : 0f);

        public void StartRunTimer()
        {
            _startedAt = UnityEngine.Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Continues a saved run: its play time so far counts on.
        /// </summary>
        public void Restore(float playTimeInSeconds)
        {
            _playTimeBeforeStart = playTimeInSeconds;
        }
    }
}
