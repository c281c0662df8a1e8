// Stand-in for Zenject (Zenject.DiContainer): a small working dependency-injection container, see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Holds bindings, creates and injects objects. A binding missing here is looked up in the parent container
    /// (SceneContext's container → ProjectContext's container); the nearest container with a match wins, and in
    /// it a binding with a condition (WhenInjectedInto) wins over one without.
    /// </summary>
    public class DiContainer
    {
        private const int MaxDepth = 100;

        private static readonly Dictionary<Type, InjectTypeInfo> TypeInfos = new();

        private readonly List<Binding> _bindings = new();
        private readonly Dictionary<Type, List<Binding>> _bindingsByContract = new();
        private readonly Dictionary<(Binding, Type), Binding> _closedBindings = new();
        private readonly Dictionary<Type, List<Type>> _decorators = new();
        private readonly Dictionary<Type, Dictionary<object, object>> _decorated = new();
        private readonly List<object> _injectQueue = new();
        private readonly HashSet<object> _queued = new(ReferenceEqualityComparer.Instance);

        public DiContainer() : this(null, null)
        {
        }

        internal DiContainer(DiContainer parent, Context context)
        {
            Parent = parent;
            Context = context;
        }

        internal DiContainer Parent { get; }
        internal Context Context { get; }
        internal Transform DefaultParent { get; set; }

        // ---------------------------------------------------------------- binding

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteIdBinderGeneric<TContract>(AddBinding(new List<Type> { typeof(TContract) }, typeof(TContract)));
        }

        public ConcreteIdBinderNonGeneric Bind(params Type[] contractTypes)
        {
            if (contractTypes == null || contractTypes.Length == 0)
            {
                throw new ZenjectException("Bind(Type...) needs at least one contract type");
            }
            var binding = new Binding(this, contractTypes.Distinct().ToList(), contractTypes.Distinct().ToList());
            Register(binding);
            return new ConcreteIdBinderNonGeneric(binding);
        }

        public FromBinderNonGeneric BindInterfacesTo<T>()
        {
            return new FromBinderNonGeneric(AddBinding(typeof(T).GetInterfaces().ToList(), typeof(T)));
        }

        public FromBinderNonGeneric BindInterfacesAndSelfTo<T>()
        {
            List<Type> contracts = typeof(T).GetInterfaces().ToList();
            contracts.Add(typeof(T));
            return new FromBinderNonGeneric(AddBinding(contracts, typeof(T)));
        }

        /// <summary>Resolving TContract from a binding of this container hands out TDecorator wrapped around it.</summary>
        public DecoratorToChoiceFromBinder<TContract> Decorate<TContract>()
        {
            return new DecoratorToChoiceFromBinder<TContract>(this);
        }

        private Binding AddBinding(List<Type> contracts, Type concrete)
        {
            var binding = new Binding(this, contracts, new List<Type> { concrete });
            Register(binding);
            return binding;
        }

        private void Register(Binding binding)
        {
            _bindings.Add(binding);
            foreach (Type contract in binding.ContractTypes)
            {
                if (!_bindingsByContract.TryGetValue(contract, out List<Binding> list))
                {
                    list = new List<Binding>();
                    _bindingsByContract[contract] = list;
                }
                list.Add(binding);
            }
        }

        /// <summary>This container's bindings for the contract that match the context, in binding order.</summary>
        private List<Binding> Matching(Type contractType, InjectContext context)
        {
            var result = new List<Binding>();
            if (_bindingsByContract.TryGetValue(contractType, out List<Binding> list))
            {
                foreach (Binding binding in list.ToArray())
                {
                    if (binding.Matches(contractType, context))
                    {
                        result.Add(binding);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Bind(typeof(IFoo&lt;&gt;)).To(typeof(Foo&lt;&gt;)): for a wanted IFoo&lt;X&gt; the open binding is closed
        /// over X once (so AsSingle gives one Foo&lt;X&gt; per X).
        /// </summary>
        private List<Binding> MatchingOpenGeneric(Type closedType, InjectContext context)
        {
            var result = new List<Binding>();
            if (!_bindingsByContract.TryGetValue(closedType.GetGenericTypeDefinition(), out List<Binding> list))
            {
                return result;
            }
            Type[] arguments = closedType.GetGenericArguments();
            foreach (Binding open in list.ToArray())
            {
                if (!Equals(open.Id, context.Identifier) || (open.Condition != null && !open.Condition(context)))
                {
                    continue;
                }
                if (!_closedBindings.TryGetValue((open, closedType), out Binding closed))
                {
                    List<Type> concretes = open.ConcreteTypes
                        .Select(c => c.IsGenericTypeDefinition ? c.MakeGenericType(arguments) : c)
                        .ToList();
                    closed = new Binding(this, new List<Type> { closedType }, concretes)
                    {
                        Source = open.Source,
                        Scope = open.Scope,
                        Id = open.Id,
                        Condition = open.Condition,
                    };
                    _closedBindings[(open, closedType)] = closed;
                }
                result.Add(closed);
            }
            return result;
        }

        internal void AddDecorator(Type contractType, Type decoratorType)
        {
            if (!_decorators.TryGetValue(contractType, out List<Type> list))
            {
                list = new List<Type>();
                _decorators[contractType] = list;
            }
            list.Add(decoratorType);
        }

        // ---------------------------------------------------------------- resolving

        public TContract Resolve<TContract>()
        {
            return (TContract)ResolveRoot(typeof(TContract), false);
        }

        public TContract TryResolve<TContract>() where TContract : class
        {
            return (TContract)ResolveRoot(typeof(TContract), true);
        }

        private object ResolveRoot(Type type, bool optional)
        {
            var context = new InjectContext(this, type, null, null, optional, null);
            return TryResolve(context, out object value) ? value : null;
        }

        /// <summary>Resolves context.MemberType in this container (then its parents). False: nothing bound, optional.</summary>
        internal bool TryResolve(InjectContext context, out object value)
        {
            Type type = context.MemberType;
            // The only cycle check in this class is a limit of 100 nested resolves. Zenject itself
            // reports a circular dependency as soon as a lookup that is still being resolved is
            // asked for again.
            if (context.Depth > MaxDepth)
            {
                throw new ZenjectException($"Circular dependency (more than {MaxDepth} nested resolves). Object graph: {context.ObjectGraph}");
            }
            if (type == typeof(DiContainer))
            {
                value = this;
                return true;
            }

            for (DiContainer container = this; container != null; container = container.Parent)
            {
                List<Binding> matches = container.Matching(type, context);
                if (matches.Count == 0 && type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    matches = container.MatchingOpenGeneric(type, context);
                }
                if (matches.Count == 0)
                {
                    continue;
                }
                if (matches.Count > 1)
                {
                    List<Binding> conditional = matches.Where(b => b.Condition != null).ToList();
                    if (conditional.Count > 0)
                    {
                        matches = conditional;
                    }
                }
                if (matches.Count > 1)
                {
                    throw new ZenjectException(
                        $"Found multiple matches when only one was expected for type '{InjectContext.Name(type)}'. Object graph: {context.ObjectGraph}");
                }
                List<object> instances = container.InstancesFor(matches[0], type, context);
                if (instances.Count == 1)
                {
                    value = instances[0];
                    return true;
                }
                if (instances.Count > 1)
                {
                    throw new ZenjectException(
                        $"Found {instances.Count} instances when only one was expected for type '{InjectContext.Name(type)}'. Object graph: {context.ObjectGraph}");
                }
                if (context.Optional)
                {
                    value = null;
                    return false;
                }
                throw new ZenjectException(
                    $"The binding for '{InjectContext.Name(type)}' found no instance (e.g. no such component in the hierarchy). Object graph: {context.ObjectGraph}");
            }

            if (TryGetCollectionElementType(type, out Type elementType))
            {
                var elementContext = new InjectContext(this, elementType, context.ObjectType, context.Identifier, true, context.ParentContext);
                List<object> all = ResolveAllInstances(elementType, elementContext, false);
                value = MakeCollection(type, elementType, all);
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(LazyInject<>))
            {
                Type valueType = type.GetGenericArguments()[0];
                var lazyContext = new InjectContext(this, valueType, context.ObjectType, context.Identifier, context.Optional, context.ParentContext);
                value = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { lazyContext }, null);
                return true;
            }
            if (context.Optional)
            {
                value = null;
                return false;
            }
            string id = context.Identifier != null ? $" with ID '{context.Identifier}'" : "";
            throw new ZenjectException(
                $"Unable to resolve '{InjectContext.Name(type)}'{id}"
                + (context.ObjectType != null ? $" while building object with type '{InjectContext.Name(context.ObjectType)}'" : "")
                + $". Object graph: {context.ObjectGraph}");
        }

        /// <summary>All instances of all matching bindings, this container first, then (unless localOnly) the parents.</summary>
        internal List<object> ResolveAllInstances(Type type, InjectContext context, bool localOnly)
        {
            var result = new List<object>();
            for (DiContainer container = this; container != null; container = localOnly ? null : container.Parent)
            {
                foreach (Binding binding in container.Matching(type, context))
                {
                    result.AddRange(container.InstancesFor(binding, type, context));
                }
            }
            return result;
        }

        /// <summary>The instances of a binding of this container, decorated if this container decorates the contract.</summary>
        private List<object> InstancesFor(Binding binding, Type contractType, InjectContext context)
        {
            List<object> instances = binding.GetInstances(context);
            if (!_decorators.TryGetValue(contractType, out List<Type> decoratorTypes))
            {
                return instances;
            }
            var decorated = new List<object>(instances.Count);
            foreach (object instance in instances)
            {
                object current = instance;
                foreach (Type decoratorType in decoratorTypes)
                {
                    current = Decorated(current, decoratorType, contractType, context);
                }
                decorated.Add(current);
            }
            return decorated;
        }

        private object Decorated(object inner, Type decoratorType, Type contractType, InjectContext context)
        {
            if (inner == null)
            {
                return null;
            }
            if (!_decorated.TryGetValue(decoratorType, out Dictionary<object, object> byInner))
            {
                byInner = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                _decorated[decoratorType] = byInner;
            }
            if (!byInner.TryGetValue(inner, out object decorator))
            {
                var args = new List<object> { inner };
                var decoratorContext = new InjectContext(this, decoratorType, context.ObjectType, null, false, context);
                decorator = Construct(decoratorType, decoratorContext, args);
                InjectMembers(decorator, decoratorType, args, decoratorContext);
                CheckAllArgumentsUsed(decoratorType, args);
                byInner[inner] = decorator;
            }
            return decorator;
        }

        private static bool TryGetCollectionElementType(Type type, out Type elementType)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                elementType = type.GetElementType();
                return true;
            }
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                if (definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(IEnumerable<>)
                    || definition == typeof(IReadOnlyList<>) || definition == typeof(ICollection<>)
                    || definition == typeof(IReadOnlyCollection<>))
                {
                    elementType = type.GetGenericArguments()[0];
                    return true;
                }
            }
            elementType = null;
            return false;
        }

        private static object MakeCollection(Type collectionType, Type elementType, List<object> items)
        {
            if (collectionType.IsArray)
            {
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        // ---------------------------------------------------------------- instantiating plain objects

        public T Instantiate<T>()
        {
            return Instantiate<T>(Array.Empty<object>());
        }

        public T Instantiate<T>(IEnumerable<object> extraArgs)
        {
            List<object> args = ArgumentList(extraArgs);
            var context = new InjectContext(this, typeof(T), null, null, false, null);
            object instance = Construct(typeof(T), context, args);
            InjectMembers(instance, typeof(T), args, context);
            CheckAllArgumentsUsed(typeof(T), args);
            return (T)instance;
        }

        /// <summary>Injects the [Inject] fields, properties and methods of an existing object.</summary>
        public void Inject(object injectable)
        {
            if (injectable == null)
            {
                throw new ZenjectException("Inject(null)");
            }
            _queued.Remove(injectable);
            var context = new InjectContext(this, injectable.GetType(), null, null, false, null);
            InjectMembers(injectable, injectable.GetType(), new List<object>(), context);
        }

        internal void QueueForInject(object instance)
        {
            if (instance == null || instance is string || instance.GetType().IsValueType)
            {
                return;
            }
            if (_queued.Add(instance))
            {
                _injectQueue.Add(instance);
            }
        }

        /// <summary>Injects an instance queued for injection (scene MonoBehaviour, FromInstance object) if not done yet.</summary>
        internal void InjectIfQueued(object instance, InjectContext context)
        {
            if (instance != null && _queued.Remove(instance))
            {
                InjectMembers(instance, instance.GetType(), new List<object>(), context);
            }
        }

        internal void FlushInjectQueue()
        {
            while (_injectQueue.Count > 0)
            {
                object instance = _injectQueue[0];
                _injectQueue.RemoveAt(0);
                InjectIfQueued(instance, new InjectContext(this, instance.GetType(), null, null, false, null));
            }
        }

        private static List<object> ArgumentList(IEnumerable<object> extraArgs)
        {
            var args = new List<object>();
            if (extraArgs == null)
            {
                return args;
            }
            foreach (object arg in extraArgs)
            {
                if (arg == null)
                {
                    throw new ZenjectException(
                        "A null extra argument was given: the container matches extra arguments by their type, which a null value does not have");
                }
                args.Add(arg);
            }
            return args;
        }

        private static void CheckAllArgumentsUsed(Type type, List<object> args)
        {
            if (args.Count > 0)
            {
                throw new ZenjectException(
                    $"Passed unnecessary parameters when injecting into type '{InjectContext.Name(type)}': "
                    + string.Join(", ", args.Select(a => InjectContext.Name(a.GetType()))));
            }
        }

        private static bool TakeArgument(List<object> args, Type type, out object value)
        {
            for (int i = 0; i < args.Count; i++)
            {
                if (type.IsInstanceOfType(args[i]))
                {
                    value = args[i];
                    args.RemoveAt(i);
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>Calls the constructor ([Inject] one, else the public one with most parameters) with resolved arguments.</summary>
        internal object Construct(Type type, InjectContext context, List<object> args)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                throw new ZenjectException(
                    $"'{InjectContext.Name(type)}' is a Component and cannot be created with new: bind it with FromNewComponentOn..., "
                    + $"FromComponentInHierarchy or FromComponentInNewPrefab. Object graph: {context.ObjectGraph}");
            }
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException(
                    $"Cannot instantiate the abstract type or interface '{InjectContext.Name(type)}': bind it To<...> a concrete type. Object graph: {context.ObjectGraph}");
            }
            InjectTypeInfo info = GetTypeInfo(type);
            if (info.Constructor == null)
            {
                if (type.IsValueType)
                {
                    return Activator.CreateInstance(type);
                }
                throw new ZenjectException($"'{InjectContext.Name(type)}' has no constructor the container can call");
            }
            object[] values = ResolveParameters(info.Constructor.GetParameters(), type, context, args);
            try
            {
                return info.Constructor.Invoke(values);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private object[] ResolveParameters(ParameterInfo[] parameters, Type objectType, InjectContext parent, List<object> args)
        {
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                if (TakeArgument(args, parameter.ParameterType, out object argument))
                {
                    values[i] = argument;
                    continue;
                }
                var attribute = parameter.GetCustomAttribute<InjectAttribute>();
                bool optional = parameter.HasDefaultValue || (attribute?.Optional ?? false);
                var context = new InjectContext(this, parameter.ParameterType, objectType, attribute?.Id, optional, parent);
                if (TryResolve(context, out object value))
                {
                    values[i] = value;
                }
                else if (parameter.HasDefaultValue && parameter.DefaultValue != null && parameter.DefaultValue != DBNull.Value)
                {
                    values[i] = parameter.DefaultValue;
                }
                else
                {
                    values[i] = DefaultOf(parameter.ParameterType);
                }
            }
            return values;
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        /// <summary>Fills the [Inject] fields and properties (base class first), then calls the [Inject] methods.</summary>
        internal void InjectMembers(object instance, Type type, List<object> args, InjectContext parent)
        {
            InjectTypeInfo info = GetTypeInfo(instance.GetType());
            foreach (InjectMember member in info.Members)
            {
                if (TakeArgument(args, member.Type, out object argument))
                {
                    member.Set(instance, argument);
                    continue;
                }
                var context = new InjectContext(this, member.Type, instance.GetType(), member.Attribute.Id, member.Attribute.Optional, parent);
                if (TryResolve(context, out object value))
                {
                    member.Set(instance, value);
                }
            }
            foreach (MethodInfo method in info.Methods)
            {
                object[] values = ResolveParameters(method.GetParameters(), instance.GetType(), parent, args);
                try
                {
                    method.Invoke(instance, values);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private static InjectTypeInfo GetTypeInfo(Type type)
        {
            if (!TypeInfos.TryGetValue(type, out InjectTypeInfo info))
            {
                info = new InjectTypeInfo(type);
                TypeInfos[type] = info;
            }
            return info;
        }

        // ---------------------------------------------------------------- game objects and components

        public GameObject CreateEmptyGameObject(string name)
        {
            var gameObject = new GameObject(name);
            if (DefaultParent != null)
            {
                gameObject.transform.SetParent(DefaultParent);
            }
            return gameObject;
        }

        /// <summary>Adds the component, then injects it (its Awake has run already if the GameObject is active).</summary>
        public TContract InstantiateComponent<TContract>(GameObject gameObject) where TContract : Component
        {
            return InstantiateComponent<TContract>(gameObject, Array.Empty<object>());
        }

        public TContract InstantiateComponent<TContract>(GameObject gameObject, IEnumerable<object> extraArgs) where TContract : Component
        {
            if (gameObject == null)
            {
                throw new ZenjectException($"InstantiateComponent<{InjectContext.Name(typeof(TContract))}> on a null GameObject");
            }
            List<object> args = ArgumentList(extraArgs);
            var component = (TContract)gameObject.AddComponent(typeof(TContract));
            var context = new InjectContext(this, typeof(TContract), null, null, false, null);
            InjectMembers(component, typeof(TContract), args, context);
            CheckAllArgumentsUsed(typeof(TContract), args);
            return component;
        }

        public TContract InstantiateComponentOnNewGameObject<TContract>(string gameObjectName) where TContract : Component
        {
            return InstantiateComponent<TContract>(CreateEmptyGameObject(gameObjectName));
        }

        public TContract InstantiateComponentOnNewGameObject<TContract>(IEnumerable<object> extraArgs) where TContract : Component
        {
            return InstantiateComponent<TContract>(CreateEmptyGameObject(typeof(TContract).Name), extraArgs);
        }

        public GameObject InstantiatePrefab(Object prefab)
        {
            return InstantiatePrefab(prefab, null);
        }

        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
        {
            return InstantiatePrefabCore(prefab, parentTransform, null, null);
        }

        public GameObject InstantiatePrefab(Object prefab, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            return InstantiatePrefabCore(prefab, parentTransform, position, rotation);
        }

        public T InstantiatePrefabForComponent<T>(Object prefab)
        {
            return InstantiatePrefabForComponent<T>(prefab, null);
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform)
        {
            GameObject gameObject = InstantiatePrefab(prefab, parentTransform);
            Component component = FindComponent(gameObject, typeof(T));
            if (component == null)
            {
                throw new ZenjectException($"The prefab '{prefab.name}' has no component of type '{InjectContext.Name(typeof(T))}'");
            }
            return (T)(object)component;
        }

        /// <summary>
        /// Clones the prefab inactive (as Zenject does), injects all its MonoBehaviours (children first), then
        /// activates the clone, so that Awake/OnEnable run after injection.
        /// </summary>
        private GameObject InstantiatePrefabCore(Object prefab, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject prefabObject = prefab as GameObject;
            if (prefabObject == null && prefab is Component prefabComponent && prefabComponent != null)
            {
                prefabObject = prefabComponent.gameObject;
            }
            if (prefabObject == null)
            {
                throw new ZenjectException("InstantiatePrefab: the prefab is null or not a GameObject/Component");
            }
            if (parent == null)
            {
                parent = DefaultParent;
            }
            bool wasActive = prefabObject.activeSelf;
            GameObject clone;
            if (wasActive)
            {
                prefabObject.SetActive(false);
            }
            try
            {
                clone = parent != null ? Object.Instantiate(prefabObject, parent) : Object.Instantiate(prefabObject);
            }
            finally
            {
                if (wasActive)
                {
                    prefabObject.SetActive(true);
                }
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                clone.transform.rotation = rotation.Value;
            }
            InjectGameObject(clone);
            if (wasActive)
            {
                clone.SetActive(true);
            }
            return clone;
        }

        /// <summary>Injects every MonoBehaviour under the GameObject, children before their parents.</summary>
        internal void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in InjectableMonoBehaviours(gameObject))
            {
                Inject(behaviour);
            }
        }

        /// <summary>The MonoBehaviours under a GameObject (inactive ones too), those of children before those of parents.</summary>
        internal static List<MonoBehaviour> InjectableMonoBehaviours(GameObject root)
        {
            var runs = new List<List<MonoBehaviour>>();
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour == null)
                {
                    continue;
                }
                if (runs.Count == 0 || runs[runs.Count - 1][0].gameObject != behaviour.gameObject)
                {
                    runs.Add(new List<MonoBehaviour>());
                }
                runs[runs.Count - 1].Add(behaviour);
            }
            runs.Reverse();
            return runs.SelectMany(run => run).ToList();
        }

        internal static Component FindComponent(GameObject root, Type type)
        {
            return FindComponents(new[] { root }, type, true).FirstOrDefault();
        }

        internal static IEnumerable<Component> FindComponents(IEnumerable<GameObject> roots, Type type, bool includeInactive)
        {
            foreach (GameObject root in roots)
            {
                if (root == null)
                {
                    continue;
                }
                foreach (Component component in root.GetComponentsInChildren<Component>(includeInactive))
                {
                    if (component != null && type.IsInstanceOfType(component))
                    {
                        yield return component;
                    }
                }
            }
        }

        // ---------------------------------------------------------------- instance sources used by the binders

        internal void FromNewSource(Type concreteType, InjectContext context, List<object> results, List<Action> post)
        {
            var args = new List<object>();
            object instance = Construct(concreteType, context, args);
            results.Add(instance);
            post.Add(() => InjectMembers(instance, concreteType, args, context));
        }

        internal InstanceSource InstanceSource(object instance)
        {
            QueueForInject(instance);
            return (concreteType, context, results, post) =>
            {
                results.Add(instance);
                post.Add(() => InjectIfQueued(instance, context));
            };
        }

        internal InstanceSource MethodSource(Func<InjectContext, object> method)
        {
            return (concreteType, context, results, post) => results.Add(method(context));
        }

        internal InstanceSource FactorySource<TFactory, TContract>() where TFactory : IFactory<TContract>
        {
            TFactory factory = default;
            bool created = false;
            return (concreteType, context, results, post) =>
            {
                if (!created)
                {
                    factory = Instantiate<TFactory>();
                    created = true;
                }
                results.Add(factory.Create());
            };
        }

        /// <summary>AddComponent on a GameObject given by the binder (Awake runs before injection if it is active).</summary>
        internal InstanceSource NewComponentSource(Func<InjectContext, GameObject> getGameObject)
        {
            return (concreteType, context, results, post) =>
            {
                GameObject gameObject = getGameObject(context);
                if (gameObject == null)
                {
                    throw new ZenjectException($"FromNewComponentOn: no GameObject to add '{InjectContext.Name(concreteType)}' to");
                }
                Component component = gameObject.AddComponent(concreteType);
                results.Add(component);
                post.Add(() => InjectMembers(component, concreteType, new List<object>(), context));
            };
        }

        /// <summary>A new GameObject named after the type, kept inactive until the component is injected, then activated.</summary>
        internal void NewComponentOnNewGameObjectSource(Type concreteType, InjectContext context, List<object> results, List<Action> post)
        {
            GameObject gameObject = CreateEmptyGameObject(concreteType.Name);
            gameObject.SetActive(false);
            Component component = gameObject.AddComponent(concreteType);
            results.Add(component);
            post.Add(() =>
            {
                InjectMembers(component, concreteType, new List<object>(), context);
                gameObject.SetActive(true);
            });
        }

        internal GameObject RootGameObject(Type forType)
        {
            if (Context == null)
            {
                throw new ZenjectException($"FromNewComponentOnRoot<{InjectContext.Name(forType)}>: this container belongs to no context");
            }
            return Context.gameObject;
        }

        internal InstanceSource ComponentsInHierarchySource(Func<Component, bool> predicate, bool includeInactive, bool firstOnly)
        {
            return (concreteType, context, results, post) =>
            {
                if (Context == null)
                {
                    throw new ZenjectException($"FromComponent(s)InHierarchy<{InjectContext.Name(concreteType)}>: this container belongs to no context");
                }
                foreach (Component component in FindComponents(Context.GetRootGameObjects(), concreteType, includeInactive))
                {
                    if (predicate != null && !predicate(component))
                    {
                        continue;
                    }
                    results.Add(component);
                    post.Add(() => InjectIfQueued(component, context));
                    if (firstOnly)
                    {
                        break;
                    }
                }
            };
        }

        internal InstanceSource ComponentInNewPrefabSource(Object prefab)
        {
            return (concreteType, context, results, post) =>
            {
                GameObject gameObject = InstantiatePrefab(prefab);
                Component component = FindComponent(gameObject, concreteType);
                if (component == null)
                {
                    throw new ZenjectException(
                        $"FromComponentInNewPrefab: the prefab '{gameObject.name}' has no component of type '{InjectContext.Name(concreteType)}'");
                }
                results.Add(component);
            };
        }

        // ---------------------------------------------------------------- context start-up helpers

        internal List<T> ResolveAllLocal<T>()
        {
            var context = new InjectContext(this, typeof(T), null, null, true, null);
            return ResolveAllInstances(typeof(T), context, true).Where(x => x != null).Cast<T>().ToList();
        }

        internal void ResolveNonLazyBindings()
        {
            foreach (Binding binding in _bindings.Where(b => b.NonLazy).ToList())
            {
                var context = new InjectContext(this, binding.ContractTypes[0], null, binding.Id, false, null);
                binding.GetInstances(context);
            }
        }
    }

    /// <summary>What the container knows about a type: the constructor to call and the [Inject] members.</summary>
    internal sealed class InjectTypeInfo
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public InjectTypeInfo(Type type)
        {
            Constructor = ChooseConstructor(type);
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Add(t);
            }
            chain.Reverse();
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    var attribute = field.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        Members.Add(new InjectMember(field.FieldType, attribute, (o, v) => field.SetValue(o, v)));
                    }
                }
                foreach (PropertyInfo property in t.GetProperties(Declared))
                {
                    var attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }
                    MethodInfo setter = property.GetSetMethod(true);
                    FieldInfo backingField = t.GetField($"<{property.Name}>k__BackingField", Declared);
                    if (setter != null)
                    {
                        Members.Add(new InjectMember(property.PropertyType, attribute, (o, v) => setter.Invoke(o, new[] { v })));
                    }
                    else if (backingField != null)
                    {
                        Members.Add(new InjectMember(property.PropertyType, attribute, (o, v) => backingField.SetValue(o, v)));
                    }
                    else
                    {
                        throw new ZenjectException($"[Inject] property '{t.Name}.{property.Name}' has no setter");
                    }
                }
            }
            foreach (Type t in chain)
            {
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    if (method.GetCustomAttribute<InjectAttribute>() != null)
                    {
                        Methods.Add(method);
                    }
                }
            }
        }

        public ConstructorInfo Constructor { get; }
        public List<InjectMember> Members { get; } = new();
        public List<MethodInfo> Methods { get; } = new();

        private static ConstructorInfo ChooseConstructor(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                return null;
            }
            ConstructorInfo[] all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo marked = all.FirstOrDefault(c => c.GetCustomAttribute<InjectAttribute>() != null);
            if (marked != null)
            {
                return marked;
            }
            ConstructorInfo[] candidates = all.Where(c => c.IsPublic).ToArray();
            if (candidates.Length == 0)
            {
                candidates = all;
            }
            return candidates.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
        }
    }

    internal sealed class InjectMember
    {
        public InjectMember(Type type, InjectAttribute attribute, Action<object, object> set)
        {
            Type = type;
            Attribute = attribute;
            Set = set;
        }

        public Type Type { get; }
        public InjectAttribute Attribute { get; }
        public Action<object, object> Set { get; }
    }
}
