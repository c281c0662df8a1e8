using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.Zenject;
using Zenject;

namespace RALVALOR.Core.Installers
{
    /// <summary>
    /// Binds the helpers the main scene injects, and the run's seed.
    /// </summary>
    public static class UtilInstaller
    {
        public static void Install(DiContainer container)
        {
            container.Bind(typeof(ILazyInject<>)).To(typeof(LazyInjectAdapter<>)).AsTransient();
            container.Bind<RandomService>().AsSingle().NonLazy();
        }
    }
}
