// Stand-in for Zenject (InstallerBase, Installer<T>, MonoInstallerBase, MonoInstaller, ScriptableObjectInstaller(Base)): see README.md.
using System;
using UnityEngine;

namespace Zenject
{
    /// <summary>A plain-class installer; the container injects Container before InstallBindings.</summary>
    public abstract class InstallerBase : IInstaller
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        /// <summary>Creates a TDerived through the container and runs its InstallBindings.</summary>
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }

    /// <summary>An installer on a GameObject, listed in a context's Installers.</summary>
    public class MonoInstallerBase : MonoBehaviour, IInstaller
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container => _container;

        public virtual void InstallBindings()
        {
            throw new NotImplementedException($"{GetType().Name} does not override InstallBindings");
        }
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }

    /// <summary>An installer asset, listed in a context's ScriptableObjectInstallers.</summary>
    public class ScriptableObjectInstallerBase : ScriptableObject, IInstaller
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container => _container;

        public virtual void InstallBindings()
        {
            throw new NotImplementedException($"{GetType().Name} does not override InstallBindings");
        }
    }

    public class ScriptableObjectInstaller : ScriptableObjectInstallerBase
    {
    }
}
