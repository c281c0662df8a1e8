// Stand-in for Zenject (IInitializable, ITickable, ILateTickable, IFixedTickable, ILateDisposable, IInstaller): see README.md.
namespace Zenject
{
    /// <summary>Initialize() runs once the context has installed and resolved its NonLazy bindings, in binding order.</summary>
    public interface IInitializable
    {
        void Initialize();
    }

    /// <summary>Tick() runs every frame from the context kernel's Update.</summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>LateTick() runs every frame from the context kernel's LateUpdate.</summary>
    public interface ILateTickable
    {
        void LateTick();
    }

    /// <summary>FixedTick() runs from the context kernel's FixedUpdate (if the player loop has one).</summary>
    public interface IFixedTickable
    {
        void FixedTick();
    }

    /// <summary>LateDispose() runs after all IDisposable.Dispose() calls when the context goes.</summary>
    public interface ILateDisposable
    {
        void LateDispose();
    }

    public interface IInstaller
    {
        void InstallBindings();
    }
}
