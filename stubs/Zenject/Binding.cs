// Stand-in for Zenject (the binding a Bind... statement makes, with its provider and scope): see README.md.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal enum BindScope
    {
        Transient,
        Single,
        Cached,
    }

    /// <summary>
    /// Creates the instance(s) of one concrete type for a binding. Adds them to <c>results</c>; work that must
    /// wait until the instance is cached (member injection, activating a new GameObject) goes into <c>post</c>,
    /// so that [Inject] fields may form cycles the way they can in Zenject.
    /// </summary>
    internal delegate void InstanceSource(Type concreteType, InjectContext context, List<object> results, List<Action> post);

    /// <summary>One Bind... statement: contracts, concrete types, where the instances come from, scope, condition.</summary>
    internal sealed class Binding
    {
        private List<object> _cache;
        private bool _creating;

        public Binding(DiContainer container, List<Type> contractTypes, List<Type> concreteTypes)
        {
            Container = container;
            ContractTypes = contractTypes;
            ConcreteTypes = concreteTypes;
            Source = container.FromNewSource;
        }

        public DiContainer Container { get; }
        public List<Type> ContractTypes { get; }
        public List<Type> ConcreteTypes { get; set; }
        public InstanceSource Source { get; set; }
        public BindScope Scope { get; set; } = BindScope.Transient;
        public object Id { get; set; }
        public Func<InjectContext, bool> Condition { get; set; }
        public bool NonLazy { get; set; }

        public bool Matches(Type contractType, InjectContext context)
        {
            return ContractTypes.Contains(contractType)
                   && Equals(Id, context.Identifier)
                   && (Condition == null || Condition(context));
        }

        /// <summary>The instances of this binding for the given context (cached ones for AsSingle/AsCached).</summary>
        public List<object> GetInstances(InjectContext context)
        {
            if (_cache != null)
            {
                return _cache;
            }
            if (_creating)
            {
                throw new ZenjectException(
                    $"Circular dependency while creating '{InjectContext.Name(ConcreteTypes[0])}' (constructor parameters "
                    + $"cannot form a cycle; use an [Inject] field or LazyInject). Object graph: {context.ObjectGraph}");
            }
            var results = new List<object>();
            var post = new List<Action>();
            _creating = true;
            try
            {
                foreach (Type concreteType in ConcreteTypes)
                {
                    Source(concreteType, context, results, post);
                }
                if (Scope != BindScope.Transient)
                {
                    _cache = results;
                }
            }
            finally
            {
                _creating = false;
            }
            foreach (Action action in post)
            {
                action();
            }
            return results;
        }
    }
}
