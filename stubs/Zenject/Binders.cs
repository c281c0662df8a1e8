// Stand-in for Zenject (the fluent binder classes: To, From..., As..., When..., NonLazy): see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    // Every binder of one Bind... statement edits the same Binding; the class chain only limits what may follow.

    public class IfNotBoundBinder
    {
        internal IfNotBoundBinder(Binding binding)
        {
            Binding = binding;
        }

        internal Binding Binding { get; }
    }

    public class NonLazyBinder : IfNotBoundBinder
    {
        internal NonLazyBinder(Binding binding) : base(binding)
        {
        }

        /// <summary>Resolve the binding when the context starts, even if nothing asks for it.</summary>
        public IfNotBoundBinder NonLazy()
        {
            Binding.NonLazy = true;
            return this;
        }

        public IfNotBoundBinder Lazy()
        {
            Binding.NonLazy = false;
            return this;
        }
    }

    public class CopyNonLazyBinder : NonLazyBinder
    {
        internal CopyNonLazyBinder(Binding binding) : base(binding)
        {
        }
    }

    public class ConditionCopyNonLazyBinder : CopyNonLazyBinder
    {
        internal ConditionCopyNonLazyBinder(Binding binding) : base(binding)
        {
        }

        /// <summary>The binding only serves objects of type T (or derived).</summary>
        public CopyNonLazyBinder WhenInjectedInto<T>()
        {
            Binding.Condition = context => context.ObjectType != null && typeof(T).IsAssignableFrom(context.ObjectType);
            return this;
        }

        /// <summary>
        /// The binding only serves a T1 that is itself being injected into a T2 (or derived), e.g. the
        /// VisualTreeAsset of the UIDocumentFactory that a given controller gets.
        /// </summary>
        public CopyNonLazyBinder WhenInjectedInto<T1, T2>()
        {
            Binding.Condition = context =>
                context.ObjectType != null && typeof(T1).IsAssignableFrom(context.ObjectType)
                && context.ParentContext?.ObjectType != null && typeof(T2).IsAssignableFrom(context.ParentContext.ObjectType);
            return this;
        }
    }

    public class ConcreteIdArgConditionCopyNonLazyBinder : ConditionCopyNonLazyBinder
    {
        internal ConcreteIdArgConditionCopyNonLazyBinder(Binding binding) : base(binding)
        {
        }
    }

    public class ScopeConcreteIdArgConditionCopyNonLazyBinder : ConcreteIdArgConditionCopyNonLazyBinder
    {
        internal ScopeConcreteIdArgConditionCopyNonLazyBinder(Binding binding) : base(binding)
        {
        }

        /// <summary>One instance for all contracts of this binding.</summary>
        public ConcreteIdArgConditionCopyNonLazyBinder AsSingle()
        {
            Binding.Scope = BindScope.Single;
            return this;
        }

        /// <summary>One instance for this binding (the same as AsSingle in this stand-in).</summary>
        public ConcreteIdArgConditionCopyNonLazyBinder AsCached()
        {
            Binding.Scope = BindScope.Cached;
            return this;
        }

        /// <summary>A new instance for every request (the default).</summary>
        public ConcreteIdArgConditionCopyNonLazyBinder AsTransient()
        {
            Binding.Scope = BindScope.Transient;
            return this;
        }
    }

    public class FromBinder : ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        internal FromBinder(Binding binding) : base(binding)
        {
        }

        private DiContainer Container => Binding.Container;

        /// <summary>The first component of the concrete type under the context's root GameObjects (scene roots for a SceneContext).</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromComponentInHierarchy(bool includeInactive = true)
        {
            Binding.Source = Container.ComponentsInHierarchySource(null, includeInactive, true);
            return this;
        }

        /// <summary>All components of the concrete type under the context's root GameObjects.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromComponentsInHierarchy(Func<Component, bool> predicate = null, bool includeInactive = true)
        {
            Binding.Source = Container.ComponentsInHierarchySource(predicate, includeInactive, false);
            return this;
        }

        /// <summary>AddComponent on the given GameObject, then inject.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromNewComponentOn(GameObject gameObject)
        {
            Binding.Source = Container.NewComponentSource(_ => gameObject);
            return this;
        }

        /// <summary>AddComponent on the GameObject the method returns (called for every new instance), then inject.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromNewComponentOn(Func<InjectContext, GameObject> gameObjectGetter)
        {
            Binding.Source = Container.NewComponentSource(gameObjectGetter);
            return this;
        }

        /// <summary>A new GameObject named after the type; the component is injected before its Awake.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromNewComponentOnNewGameObject()
        {
            Binding.Source = Container.NewComponentOnNewGameObjectSource;
            return this;
        }

        /// <summary>AddComponent on the context's own GameObject, then inject.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromNewComponentOnRoot()
        {
            Binding.Source = Container.NewComponentSource(context => Container.RootGameObject(Binding.ConcreteTypes[0]));
            return this;
        }

        /// <summary>Instantiate the prefab (injected, like InstantiatePrefab), then take its component of the concrete type.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromComponentInNewPrefab(Object prefab)
        {
            if (prefab == null)
            {
                throw new ZenjectException($"FromComponentInNewPrefab for '{InjectContext.Name(Binding.ConcreteTypes[0])}': the prefab is null");
            }
            Binding.Source = Container.ComponentInNewPrefabSource(prefab);
            return this;
        }

        internal void SetInstance(object instance)
        {
            if (instance != null)
            {
                foreach (Type contract in Binding.ContractTypes)
                {
                    if (!contract.IsInstanceOfType(instance))
                    {
                        throw new ZenjectException(
                            $"FromInstance: the instance of type '{InjectContext.Name(instance.GetType())}' is no '{InjectContext.Name(contract)}'");
                    }
                }
            }
            Binding.ConcreteTypes = new List<Type> { instance?.GetType() ?? Binding.ConcreteTypes[0] };
            Binding.Source = Container.InstanceSource(instance);
        }
    }

    public class FromBinderGeneric<TContract> : FromBinder
    {
        internal FromBinderGeneric(Binding binding) : base(binding)
        {
        }

        /// <summary>Always this instance (injected once, the first time it is handed out or when the context starts).</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance(TContract instance)
        {
            SetInstance(instance);
            return this;
        }

        /// <summary>The method's result (not injected).</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromMethod(Func<InjectContext, TContract> method)
        {
            Binding.Source = Binding.Container.MethodSource(context => method(context));
            return this;
        }

        /// <summary>A TFactory made by the container (once per binding); each instance is its Create().</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromFactory<TFactory>() where TFactory : IFactory<TContract>
        {
            Binding.Source = Binding.Container.FactorySource<TFactory, TContract>();
            return this;
        }
    }

    public class FromBinderNonGeneric : FromBinder
    {
        internal FromBinderNonGeneric(Binding binding) : base(binding)
        {
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance<TConcrete>(TConcrete instance)
        {
            SetInstance(instance);
            return this;
        }
    }

    public class ConcreteBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        internal ConcreteBinderGeneric(Binding binding) : base(binding)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            Binding.ConcreteTypes = new List<Type> { typeof(TConcrete) };
            return new FromBinderGeneric<TConcrete>(Binding);
        }

        public FromBinderNonGeneric To(params Type[] concreteTypes)
        {
            Binding.ConcreteTypes = ConcreteBinderNonGeneric.CheckedConcretes(Binding, concreteTypes);
            return new FromBinderNonGeneric(Binding);
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : ConcreteBinderGeneric<TContract>
    {
        internal ConcreteIdBinderGeneric(Binding binding) : base(binding)
        {
        }
    }

    public class ConcreteBinderNonGeneric : FromBinderNonGeneric
    {
        internal ConcreteBinderNonGeneric(Binding binding) : base(binding)
        {
        }

        public FromBinderNonGeneric To<TConcrete>()
        {
            return To(typeof(TConcrete));
        }

        public FromBinderNonGeneric To(params Type[] concreteTypes)
        {
            Binding.ConcreteTypes = CheckedConcretes(Binding, concreteTypes);
            return this;
        }

        internal static List<Type> CheckedConcretes(Binding binding, Type[] concreteTypes)
        {
            if (concreteTypes == null || concreteTypes.Length == 0)
            {
                throw new ZenjectException("To(Type...) needs at least one concrete type");
            }
            foreach (Type concrete in concreteTypes)
            {
                foreach (Type contract in binding.ContractTypes)
                {
                    bool open = contract.IsGenericTypeDefinition || concrete.IsGenericTypeDefinition;
                    if (open ? !DerivesFromOpen(concrete, contract) : !contract.IsAssignableFrom(concrete))
                    {
                        throw new ZenjectException($"To: '{InjectContext.Name(concrete)}' is no '{InjectContext.Name(contract)}'");
                    }
                }
            }
            return concreteTypes.ToList();
        }

        private static bool DerivesFromOpen(Type concrete, Type contract)
        {
            if (!concrete.IsGenericTypeDefinition || !contract.IsGenericTypeDefinition)
            {
                return false;
            }
            for (Type t = concrete; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == contract)
                {
                    return true;
                }
            }
            return concrete.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == contract);
        }
    }

    public class ConcreteIdBinderNonGeneric : ConcreteBinderNonGeneric
    {
        internal ConcreteIdBinderNonGeneric(Binding binding) : base(binding)
        {
        }
    }

    /// <summary>Container.Decorate&lt;TContract&gt;().With&lt;TDecorator&gt;().</summary>
    public class DecoratorToChoiceFromBinder<TContract>
    {
        private readonly DiContainer _container;

        internal DecoratorToChoiceFromBinder(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// TContract resolved from this container's bindings comes wrapped in a TDecorator, which the container
        /// makes with the decorated instance as its TContract constructor argument (one decorator per instance).
        /// </summary>
        public void With<TDecorator>() where TDecorator : TContract
        {
            _container.AddDecorator(typeof(TContract), typeof(TDecorator));
        }
    }
}
