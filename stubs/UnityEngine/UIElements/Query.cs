// Stand-in for Unity (UnityEngine.UIElements UQuery: Q, Query, UQueryBuilder<T>, UQueryState<T>): depth-first search of the tree, see README.md.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public static class UQueryExtensions
    {
        public static T Q<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement =>
            e.Query<T>(name, className).First();

        public static VisualElement Q(this VisualElement e, string name = null, string className = null) =>
            e.Query<VisualElement>(name, className).First();

        public static UQueryBuilder<T> Query<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement
        {
            var builder = new UQueryBuilder<T>(e);
            if (name != null)
            {
                builder = builder.Name(name);
            }

            if (className != null)
            {
                builder = builder.Class(className);
            }

            return builder;
        }

        public static UQueryBuilder<VisualElement> Query(this VisualElement e, string name = null, string className = null) =>
            e.Query<VisualElement>(name, className);
    }

    // Matches the root and its descendants (depth-first, in hierarchy order) that are T and meet every condition.
    public struct UQueryBuilder<T> where T : VisualElement
    {
        private readonly VisualElement _root;
        private readonly List<Func<VisualElement, bool>> _conditions;

        internal UQueryBuilder(VisualElement root) : this(root, new List<Func<VisualElement, bool>>())
        {
        }

        private UQueryBuilder(VisualElement root, List<Func<VisualElement, bool>> conditions)
        {
            _root = root ?? throw new ArgumentNullException(nameof(root));
            _conditions = conditions;
        }

        /// <summary>
        /// Only name, class, Where and Children filters exist here; Unity's builder also has
        /// Descendants, AtIndex and state filters such as Enabled.
        /// </summary>
        public UQueryBuilder<T> Name(string id) => With(e => e.name == id);

        public UQueryBuilder<T> Class(string classname) => With(e => e.ClassListContains(classname));

        public UQueryBuilder<T> Where(Func<T, bool> selectorPredicate) => With(e => e is T t && selectorPredicate(t));

        public UQueryState<T> Build() => new UQueryState<T>(this);

        // The direct children of the elements matched so far that are T2 (and have the name and class, if given).
        public UQueryBuilder<T2> Children<T2>(string name = null, string className = null) where T2 : VisualElement
        {
            var previous = this;
            var root = _root;
            var children = new UQueryBuilder<T2>(_root, new List<Func<VisualElement, bool>>
            {
                e => e != root && e.hierarchy.parent is T parent && previous.Matches(parent)
            });
            children = name == null ? children : children.Name(name);
            return className == null ? children : children.Class(className);
        }

        public T First() => Build().First();

        public T Last() => Build().Last();

        public List<T> ToList() => Build().ToList();

        public void ForEach(Action<T> funcCall) => Build().ForEach(funcCall);

        private UQueryBuilder<T> With(Func<VisualElement, bool> condition)
        {
            var conditions = new List<Func<VisualElement, bool>>(_conditions) { condition };
            return new UQueryBuilder<T>(_root, conditions);
        }

        internal List<T> Find()
        {
            var found = new List<T>();
            Collect(_root, found);
            return found;
        }

        private void Collect(VisualElement element, List<T> found)
        {
            if (element is T t && Matches(element))
            {
                found.Add(t);
            }

            var children = element.HierarchyChildren;
            for (var i = 0; i < children.Count; i++)
            {
                Collect(children[i], found);
            }
        }

        private bool Matches(VisualElement element)
        {
            foreach (var condition in _conditions)
            {
                if (!condition(element))
                {
                    return false;
                }
            }

            return true;
        }
    }

    // A built query: every call searches the tree again, as it is now.
    public struct UQueryState<T> : IEnumerable<T> where T : VisualElement
    {
        private readonly UQueryBuilder<T> _query;

        internal UQueryState(UQueryBuilder<T> query)
        {
            _query = query;
        }

        public T First()
        {
            var found = _query.Find();
            return found.Count > 0 ? found[0] : null;
        }

        public T Last()
        {
            var found = _query.Find();
            return found.Count > 0 ? found[found.Count - 1] : null;
        }

        public List<T> ToList() => _query.Find();

        public void ForEach(Action<T> funcCall)
        {
            foreach (var element in _query.Find())
            {
                funcCall(element);
            }
        }

        public IEnumerator<T> GetEnumerator() => _query.Find().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
