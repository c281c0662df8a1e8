// Stand-in for Unity (UnityEngine.ParticleSystem): no particles are simulated; the system keeps its module
// settings (the module structs write through to it, as in Unity) and whether it plays, see README.md.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only four of Unity's shape types are named here.
    /// </summary>
    public enum ParticleSystemShapeType
    {
        Sphere = 0,
        Box = 5,
        Mesh = 6,
        Circle = 10,
    }

    public sealed class ParticleSystem : Component
    {
        // The settings are plain fields (bursts an array replaced on change), so a copy made by Instantiate
        // shares nothing mutable with its original.
        private float _duration = 5f;
        private bool _loop = true;
        private MinMaxCurve _startSize = 1f;
        private MinMaxCurve _startLifetime = 5f;
        private int _maxParticles = 1000;
        private bool _emissionEnabled = true;
        private MinMaxCurve _rateOverTime = 10f;
        private Burst[] _bursts = Array.Empty<Burst>();
        private ParticleSystemShapeType _shapeType = ParticleSystemShapeType.Sphere;
        private Mesh _mesh;
        private bool _colorOverLifetimeEnabled;
        private MinMaxGradient _colorOverLifetime = new MinMaxGradient(Color.white);

        // As Unity's default (play on awake), a system plays from the start.
        public bool isPlaying { get; private set; } = true;
        /// <summary>
        /// Only Simulate moves this here, and playing does not advance it, while in Unity it counts
        /// up as the system plays.
        /// </summary>
        public float time { get; private set; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // Fast-forwards the (particle-less) system by t seconds of its playback time and leaves it paused.
        public void Simulate(float t)
        {
            time = _duration <= 0f ? 0f : _loop ? t % _duration : Mathf.Min(t, _duration);
            isPlaying = false;
        }

        public struct MainModule
        {
            private readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }

            public float duration { get => _ps._duration; set => _ps._duration = value; }
            public MinMaxCurve startSize { get => _ps._startSize; set => _ps._startSize = value; }
            public MinMaxCurve startLifetime { get => _ps._startLifetime; set => _ps._startLifetime = value; }
            public int maxParticles { get => _ps._maxParticles; set => _ps._maxParticles = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _ps;
            internal EmissionModule(ParticleSystem ps) { _ps = ps; }

            public bool enabled { get => _ps._emissionEnabled; set => _ps._emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => _ps._rateOverTime; set => _ps._rateOverTime = value; }
            public int burstCount => _ps._bursts.Length;

            public Burst GetBurst(int index) => _ps._bursts[index];

            public void SetBursts(Burst[] bursts) => _ps._bursts = (Burst[])bursts.Clone();

            public void SetBurst(int index, Burst burst)
            {
                Burst[] bursts = _ps._bursts;
                if (index < 0 || index >= bursts.Length)
                {
                    throw new IndexOutOfRangeException($"Burst index {index} is out of range (burstCount {bursts.Length})");
                }
                bursts = (Burst[])bursts.Clone();
                bursts[index] = burst;
                _ps._bursts = bursts;
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _ps;
            internal ShapeModule(ParticleSystem ps) { _ps = ps; }

            public ParticleSystemShapeType shapeType { get => _ps._shapeType; set => _ps._shapeType = value; }
            public Mesh mesh { get => _ps._mesh; set => _ps._mesh = value; }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem _ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { _ps = ps; }

            public bool enabled { get => _ps._colorOverLifetimeEnabled; set => _ps._colorOverLifetimeEnabled = value; }
            public MinMaxGradient color { get => _ps._colorOverLifetime; set => _ps._colorOverLifetime = value; }
        }

        /// <summary>
        /// Only time and count are kept here, while Unity's Burst also has cycle count, repeat
        /// interval and probability.
        /// </summary>
        public struct Burst
        {
            public Burst(float time, MinMaxCurve count)
            {
                this.time = time;
                this.count = count;
            }

            public float time { get; set; }
            public MinMaxCurve count { get; set; }
        }

        // Only the constant modes (one value, or a range between two).
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            /// <summary>
            /// There is no mode here, so a constant and a two-value range differ only in whether
            /// constantMin equals constantMax, while Unity's MinMaxCurve also records its mode.
            /// </summary>
            public float constant { get => constantMax; set { constantMin = value; constantMax = value; } }
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        // Only the single-color mode.
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
