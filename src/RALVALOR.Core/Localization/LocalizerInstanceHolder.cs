using System;
using Zenject;

namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// Hands the bound localizer to the code that is not injected (<see cref="LocaKey.Localize"/>).
    /// </summary>
    public class LocalizerInstanceHolder : IDisposable
    {
        public static ILocalizer Instance { get; private set; }

        [Inject]
        public LocalizerInstanceHolder(ILocalizer localizer)
        {
            Instance = localizer;
        }

        public void Dispose()
        {
            Instance = null;
        }
    }
}
