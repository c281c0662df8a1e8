// Stand-in for Unity (Unity.Profiling.ProfilerMarker): there is no profiler here, so a sample measures nothing;
// the scope is a disposable that ends it, see README.md.
using System;

namespace Unity.Profiling
{
    public readonly struct ProfilerMarker
    {
        public ProfilerMarker(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public AutoScope Auto() => new AutoScope();

        public readonly struct AutoScope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
