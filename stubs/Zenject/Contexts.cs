// Stand-in for Zenject (Context, RunnableContext, ProjectContext, SceneContext and their kernel): see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// A MonoBehaviour owning a container: runs its installers, injects its GameObjects, resolves NonLazy
    /// bindings, calls IInitializable.Initialize, ticks ITickable/ILateTickable/IFixedTickable from a kernel
    /// component on its GameObject and calls IDisposable/ILateDisposable when that GameObject is destroyed.
    /// </summary>
    public abstract class Context : MonoBehaviour
    {
        [SerializeField] private List<MonoInstaller> _monoInstallers = new();
        [SerializeField] private List<ScriptableObjectInstaller> _scriptableObjectInstallers = new();

        private List<ITickable> _tickables = new();
        private List<ILateTickable> _lateTickables = new();
        private List<IFixedTickable> _fixedTickables = new();
        private List<IDisposable> _disposables = new();
        private List<ILateDisposable> _lateDisposables = new();
        private bool _disposed;

        public abstract DiContainer Container { get; }

        public IEnumerable<MonoInstaller> Installers
        {
            get => _monoInstallers;
            set => _monoInstallers = value?.ToList() ?? new List<MonoInstaller>();
        }

        public IEnumerable<ScriptableObjectInstaller> ScriptableObjectInstallers
        {
            get => _scriptableObjectInstallers;
            set => _scriptableObjectInstallers = value?.ToList() ?? new List<ScriptableObjectInstaller>();
        }

        /// <summary>Where FromComponent(s)InHierarchy searches.</summary>
        internal abstract IEnumerable<GameObject> GetRootGameObjects();

        /// <summary>Scriptable object installers first, then the MonoInstallers, each injected before InstallBindings.</summary>
        internal void InstallInstallers()
        {
            foreach (ScriptableObjectInstaller installer in _scriptableObjectInstallers.ToList())
            {
                if (installer == null)
                {
                    throw new ZenjectException($"{GetType().Name} '{name}': a ScriptableObjectInstaller is missing (null)");
                }
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (MonoInstaller installer in _monoInstallers.ToList())
            {
                if (installer == null)
                {
                    throw new ZenjectException($"{GetType().Name} '{name}': a MonoInstaller is missing (null)");
                }
                Container.Inject(installer);
                installer.InstallBindings();
            }
        }

        /// <summary>Queues the MonoBehaviours under these GameObjects for injection (installers excepted).</summary>
        internal void QueueInjectables(IEnumerable<GameObject> roots)
        {
            foreach (GameObject root in roots)
            {
                if (root == null)
                {
                    continue;
                }
                foreach (MonoBehaviour behaviour in DiContainer.InjectableMonoBehaviours(root))
                {
                    if (behaviour is MonoInstallerBase || behaviour is Context || behaviour is MonoKernel)
                    {
                        continue;
                    }
                    Container.QueueForInject(behaviour);
                }
            }
        }

        /// <summary>Injects the queued objects, collects the lifecycle lists (local bindings, binding order), resolves NonLazy.</summary>
        internal void ResolveRoots()
        {
            DiContainer container = Container;
            container.FlushInjectQueue();
            _tickables = container.ResolveAllLocal<ITickable>();
            _fixedTickables = container.ResolveAllLocal<IFixedTickable>();
            _lateTickables = container.ResolveAllLocal<ILateTickable>();
            List<IInitializable> initializables = container.ResolveAllLocal<IInitializable>();
            _disposables = container.ResolveAllLocal<IDisposable>();
            _lateDisposables = container.ResolveAllLocal<ILateDisposable>();
            container.ResolveNonLazyBindings();
            container.FlushInjectQueue();
            _initializables = initializables;
        }

        private List<IInitializable> _initializables = new();

        /// <summary>Adds the kernel that ticks and disposes (on this context's GameObject).</summary>
        internal void AddKernel()
        {
            gameObject.AddComponent<MonoKernel>().Context = this;
        }

        internal void InitializeAll()
        {
            foreach (IInitializable initializable in _initializables)
            {
                try
                {
                    initializable.Initialize();
                }
                catch (Exception e)
                {
                    throw new ZenjectException($"Error occurred while initializing IInitializable with type '{initializable.GetType().Name}'", e);
                }
            }
        }

        internal void Tick()
        {
            foreach (ITickable tickable in _tickables)
            {
                tickable.Tick();
            }
        }

        internal void LateTick()
        {
            foreach (ILateTickable tickable in _lateTickables)
            {
                tickable.LateTick();
            }
        }

        internal void FixedTick()
        {
            foreach (IFixedTickable tickable in _fixedTickables)
            {
                tickable.FixedTick();
            }
        }

        /// <summary>IDisposable.Dispose in reverse binding order, then ILateDisposable.LateDispose likewise; errors are logged.</summary>
        internal void DisposeAll()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            for (int i = _disposables.Count - 1; i >= 0; i--)
            {
                try
                {
                    _disposables[i].Dispose();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            for (int i = _lateDisposables.Count - 1; i >= 0; i--)
            {
                try
                {
                    _lateDisposables[i].LateDispose();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>A context that starts when Run() is called.</summary>
    public abstract class RunnableContext : Context
    {
        private bool _hasRun;

        public void Run()
        {
            if (_hasRun)
            {
                throw new ZenjectException($"{GetType().Name} '{name}' was run twice");
            }
            _hasRun = true;
            RunInternal();
        }

        protected abstract void RunInternal();
    }

    /// <summary>
    /// The context of a scene. It does not run by itself: Run() (called by the game's scene loaders) makes a
    /// container whose parent is the ProjectContext's, installs, injects the MonoBehaviours of its scene,
    /// resolves NonLazy bindings and initializes.
    /// </summary>
    public class SceneContext : RunnableContext
    {
        private DiContainer _container;

        public override DiContainer Container => _container;

        internal override IEnumerable<GameObject> GetRootGameObjects()
        {
            return gameObject.scene.GetRootGameObjects();
        }

        protected override void RunInternal()
        {
            _container = new DiContainer(ProjectContext.Instance.Container, this);
            QueueInjectables(GetRootGameObjects().ToList());
            InstallInstallers();
            ResolveRoots();
            AddKernel();
            InitializeAll();
        }
    }

    /// <summary>
    /// The context that outlives scenes. Made on first use (first SceneContext.Run() or Instance) from the
    /// prefab handed in with SetPrefab (else an empty one): cloned inactive, DontDestroyOnLoad, installed,
    /// injected, NonLazy resolved, then activated and initialized.
    /// </summary>
    public class ProjectContext : Context
    {
        private static GameObject _prefab;
        private static ProjectContext _instance;

        private DiContainer _container;

        public override DiContainer Container => _container;

        public static ProjectContext Instance
        {
            get
            {
                if (ReferenceEquals(_instance, null))
                {
                    CreateInstance();
                }
                return _instance;
            }
        }

        /// <summary>Stand-in only: the prefab (GameObject.CreatePrefab) holding a ProjectContext and its installers.</summary>
        public static void SetPrefab(GameObject prefab)
        {
            _prefab = prefab;
        }

        internal override IEnumerable<GameObject> GetRootGameObjects()
        {
            return new[] { gameObject };
        }

        private static void CreateInstance()
        {
            GameObject instanceObject;
            ProjectContext context;
            bool activate = true;
            if (_prefab != null)
            {
                if (_prefab.GetComponent<ProjectContext>() == null)
                {
                    throw new ZenjectException($"The ProjectContext prefab '{_prefab.name}' has no ProjectContext component");
                }
                activate = _prefab.activeSelf;
                if (activate)
                {
                    _prefab.SetActive(false);
                }
                try
                {
                    instanceObject = Object.Instantiate(_prefab);
                }
                finally
                {
                    if (activate)
                    {
                        _prefab.SetActive(true);
                    }
                }
                context = instanceObject.GetComponent<ProjectContext>();
            }
            else
            {
                instanceObject = new GameObject("ProjectContext");
                instanceObject.SetActive(false);
                context = instanceObject.AddComponent<ProjectContext>();
            }
            Object.DontDestroyOnLoad(instanceObject);
            _instance = context;
            context._container = new DiContainer(null, context) { DefaultParent = instanceObject.transform };
            context.QueueInjectables(new[] { instanceObject });
            context.InstallInstallers();
            context.ResolveRoots();
            context.AddKernel();
            if (activate)
            {
                instanceObject.SetActive(true);
            }
            context.InitializeAll();
        }
    }

    /// <summary>Ticks its context every frame and disposes it when destroyed.</summary>
    internal sealed class MonoKernel : MonoBehaviour
    {
        internal Context Context { get; set; }

        private void Update()
        {
            Context?.Tick();
        }

        private void LateUpdate()
        {
            Context?.LateTick();
        }

        private void FixedUpdate()
        {
            Context?.FixedTick();
        }

        private void OnDestroy()
        {
            Context?.DisposeAll();
        }
    }
}
