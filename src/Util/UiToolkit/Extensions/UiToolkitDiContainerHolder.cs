using System;
using Zenject;

namespace RALVALOR.Game.Util.UiToolkit.Extensions {
    /// <summary>
    /// Holds the container of the UI installer that was set up last, so that views made with As&lt;T&gt;() get injected.
    /// </summary>
    public class UiToolkitDiContainerHolder : IInitializable, IDisposable {
        private readonly DiContainer _container;

        public static DiContainer Container { get; private set; }

        public UiToolkitDiContainerHolder(DiContainer container) {
            _container = container;
        }

        public void Initialize() {
            Container = _container;
        }

        public void Dispose() {
            // Clear only if this holder's container is still the current one, so disposing an
            // older installer keeps a newer installer's container.
            if (Container == _container) {
                Container = null;
            }
        }
    }
}
