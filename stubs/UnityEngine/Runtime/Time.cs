// Stand-in for Unity (UnityEngine.Time): deterministic game time advanced by PlayerLoop.RunFrame, never the wall clock; see README.md.
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        internal static double TimeDouble { get; private set; }

        internal static double UnscaledTimeDouble { get; private set; }

        public static int frameCount { get; private set; }

        public static float time => (float)TimeDouble;

        public static float deltaTime { get; private set; }

        public static float unscaledTime => (float)UnscaledTimeDouble;

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>
        /// This is unscaled game time, 1/60 s per frame, not the wall clock that Unity's
        /// realtimeSinceStartup measures.
        /// </summary>
        public static float realtimeSinceStartup => (float)UnscaledTimeDouble;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get => _timeScale;
            set
            {
                if (value < 0f || value > 100f || float.IsNaN(value))
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                _timeScale = value;
            }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = PlayerLoop.FrameStep;
            deltaTime = PlayerLoop.FrameStep * _timeScale;
            UnscaledTimeDouble += PlayerLoop.FrameStep;
            TimeDouble += (double)PlayerLoop.FrameStep * _timeScale;
        }
    }
}
