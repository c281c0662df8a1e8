/*
 * Publishes the injected wrapper as a static instance from Zenject's Initialize until Dispose, so
 * the static audio facade can reach it; outside that window the facade's calls do nothing.
 */
using System;
using Zenject;

namespace RALVALOR.Core.Audio.Fabric
{
    /// <summary>
    /// Hands the bound wrapper to the static <see cref="FabricEventManager"/>.
    /// </summary>
    public class FabricEventManagerWrapperInstanceHolder : IInitializable, IDisposable
    {
        private readonly IFabricEventManagerWrapper _wrapper;

        public static IFabricEventManagerWrapper Instance { get; private set; }

        [Inject]
        public FabricEventManagerWrapperInstanceHolder(IFabricEventManagerWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        public void Initialize()
        {
            Instance = _wrapper;
        }

        public void Dispose()
        {
            Instance = null;
        }
    }
}
