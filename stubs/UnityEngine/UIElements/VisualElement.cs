// Stand-in for Unity (UnityEngine.UIElements.VisualElement): an element tree with classes, inline style, panel and events, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public class VisualElement : Focusable
    {
        private readonly List<VisualElement> _children = new List<VisualElement>();
        private readonly List<string> _classes = new List<string>();
        private VisualElement _parent;
        private VisualElement _logicalParent;
        private InlineStyle _style;
        private ResolvedStyle _resolvedStyle;
        private Scheduler _scheduler;
        private ElementTransform _transform;
        private List<StyleSheet> _styleSheets;

        public VisualElement()
        {
        }

        public string name { get; set; }
        public string tooltip { get; set; }
        public object userData { get; set; }
        public PickingMode pickingMode { get; set; }

        public IStyle style => _style ??= new InlineStyle();
        public IResolvedStyle resolvedStyle => _resolvedStyle ??= new ResolvedStyle(this);
        public ITransform transform => _transform ??= new ElementTransform();
        public VisualElementStyleSheetSet styleSheets => new VisualElementStyleSheetSet(_styleSheets ??= new List<StyleSheet>());

        public IPanel panel { get; private set; }
        public IVisualElementScheduler schedule => _scheduler ??= new Scheduler(this);

        // ---- tree ----

        // The logical parent: the element Add() was called on (for a ScrollView, the ScrollView, not its content container).
        public VisualElement parent => _logicalParent;

        public virtual VisualElement contentContainer => this;

        public Hierarchy hierarchy => new Hierarchy(this);

        internal IReadOnlyList<VisualElement> HierarchyChildren => _children;

        public int childCount => contentContainer == this ? _children.Count : contentContainer.childCount;

        public VisualElement this[int key] => contentContainer == this ? _children[key] : contentContainer[key];

        public int IndexOf(VisualElement element) => contentContainer == this ? _children.IndexOf(element) : contentContainer.IndexOf(element);

        public IEnumerable<VisualElement> Children() => (contentContainer == this ? _children : contentContainer._children).ToArray();

        public void Add(VisualElement child) => Insert(childCount, child);

        public void Insert(int index, VisualElement element)
        {
            Content().hierarchy.Insert(index, element);
            element._logicalParent = this;
        }

        public void Remove(VisualElement element) => Content().hierarchy.Remove(element);

        public void RemoveAt(int index) => Content().hierarchy.RemoveAt(index);

        public void Clear() => Content().hierarchy.Clear();

        public void RemoveFromHierarchy() => _parent?.hierarchy.Remove(this);

        public void BringToFront()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Add(this);
            }
        }

        public void SendToBack()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Insert(0, this);
            }
        }

        public void PlaceBehind(VisualElement sibling) => PlaceNextTo(sibling, 0);

        public void PlaceInFront(VisualElement sibling) => PlaceNextTo(sibling, 1);

        private void PlaceNextTo(VisualElement sibling, int offset)
        {
            if (sibling == null)
            {
                throw new ArgumentNullException(nameof(sibling));
            }

            if (_parent == null || sibling._parent != _parent)
            {
                throw new ArgumentException("VisualElements are not siblings");
            }

            if (sibling == this)
            {
                return;
            }

            _parent._children.Remove(this);
            _parent._children.Insert(_parent._children.IndexOf(sibling) + offset, this);
        }

        private VisualElement Content()
        {
            var content = contentContainer;
            if (content == null)
            {
                throw new InvalidOperationException("You can't add directly to this VisualElement. Use hierarchy.Add() if you know what you're doing.");
            }

            return content;
        }

        public struct Hierarchy
        {
            private readonly VisualElement _owner;

            internal Hierarchy(VisualElement owner)
            {
                _owner = owner;
            }

            public VisualElement parent => _owner._parent;

            public int childCount => _owner._children.Count;

            public VisualElement this[int key] => _owner._children[key];

            public void Add(VisualElement child) => Insert(_owner._children.Count, child);

            public void Insert(int index, VisualElement child)
            {
                if (child == null)
                {
                    throw new ArgumentException("Cannot insert null child");
                }

                if (index < 0 || index > _owner._children.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), "Index out of range: " + index);
                }

                for (var element = _owner; element != null; element = element._parent)
                {
                    if (element == child)
                    {
                        throw new ArgumentException("Cannot insert an element into itself or into one of its children");
                    }
                }

                if (child._parent == _owner)
                {
                    var oldIndex = _owner._children.IndexOf(child);
                    _owner._children.RemoveAt(oldIndex);
                    if (oldIndex < index)
                    {
                        index--;
                    }

                    _owner._children.Insert(index, child);
                    return;
                }

                if (child._parent != null)
                {
                    // Moving between parents of the same panel keeps the panel: no detach/attach.
                    child._parent._children.Remove(child);
                    child._parent = null;
                    child._logicalParent = null;
                }

                child._parent = _owner;
                child._logicalParent = _owner;
                _owner._children.Insert(index, child);
                if (child.panel != _owner.panel)
                {
                    child.SetPanel(_owner.panel);
                }
            }

            public void Remove(VisualElement child)
            {
                if (child == null)
                {
                    throw new ArgumentException("Cannot remove null element");
                }

                if (child._parent != _owner)
                {
                    throw new ArgumentException("This VisualElement is not my child");
                }

                RemoveAt(_owner._children.IndexOf(child));
            }

            public void RemoveAt(int index)
            {
                if (index < 0 || index >= _owner._children.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), "Index out of range: " + index);
                }

                var child = _owner._children[index];
                _owner._children.RemoveAt(index);
                child._parent = null;
                child._logicalParent = null;
                child.SetPanel(null);
            }

            public void Clear()
            {
                while (_owner._children.Count > 0)
                {
                    RemoveAt(_owner._children.Count - 1);
                }
            }
        }

        // ---- panel ----

        internal void SetPanel(IPanel newPanel)
        {
            var oldPanel = panel;
            if (oldPanel == newPanel)
            {
                return;
            }

            if (oldPanel != null)
            {
                using (var evt = DetachFromPanelEvent.GetPooled())
                {
                    Dispatch(evt, this);
                }

                ((Panel)oldPanel).OnDetached(this);
            }

            panel = newPanel;
            if (newPanel != null)
            {
                ((Panel)newPanel).OnAttached(this);
                using (var evt = AttachToPanelEvent.GetPooled())
                {
                    Dispatch(evt, this);
                }
            }

            foreach (var child in _children.ToArray())
            {
                if (child._parent == this)
                {
                    child.SetPanel(panel);
                }
            }
        }

        // ---- classes ----

        public void AddToClassList(string className)
        {
            if (string.IsNullOrEmpty(className) || _classes.Contains(className))
            {
                return;
            }

            _classes.Add(className);
            OnClassesChanged();
        }

        public void RemoveFromClassList(string className)
        {
            if (className != null && _classes.Remove(className))
            {
                OnClassesChanged();
            }
        }

        public void ToggleInClassList(string className)
        {
            if (ClassListContains(className))
            {
                RemoveFromClassList(className);
            }
            else
            {
                AddToClassList(className);
            }
        }

        public void EnableInClassList(string className, bool enable)
        {
            if (enable)
            {
                AddToClassList(className);
            }
            else
            {
                RemoveFromClassList(className);
            }
        }

        public bool ClassListContains(string cls) => _classes.Contains(cls);

        public void ClearClassList()
        {
            if (_classes.Count > 0)
            {
                _classes.Clear();
                OnClassesChanged();
            }
        }

        public IEnumerable<string> GetClasses() => _classes.ToArray();

        private void OnClassesChanged() => (panel as Panel)?.QueueTransition(this);

        // ---- enabled, visible ----

        public bool enabledSelf { get; private set; } = true;

        public bool enabledInHierarchy => enabledSelf && (_parent == null || _parent.enabledInHierarchy);

        public void SetEnabled(bool value) => enabledSelf = value;

        public bool visible
        {
            get => resolvedStyle.visibility == Visibility.Visible;
            set => style.visibility = value ? Visibility.Visible : Visibility.Hidden;
        }

        // ---- layout: plain rectangles from the inline left/top/width/height (zero size when not set) ----

        public Rect layout
        {
            get
            {
                var parentSize = _parent != null ? _parent.layout.size : Vector2.zero;
                var s = style;
                return new Rect(
                    Resolve(s.left, parentSize.x),
                    Resolve(s.top, parentSize.y),
                    Resolve(s.width, parentSize.x),
                    Resolve(s.height, parentSize.y));
            }
        }

        /// <summary>
        /// Unlike Unity, whose worldBound passes the element's rect through its full world
        /// transform, this stub only adds up the parents' positions, the layout offset and the
        /// style translate. Rotate, scale, transform-origin and transform.rotation do not change
        /// the result.
        /// </summary>
        public Rect worldBound
        {
            get
            {
                var local = layout;
                var origin = _parent != null ? _parent.worldBound.position : Vector2.zero;
                var translate = style.translate;
                if (translate.keyword == StyleKeyword.Undefined)
                {
                    origin += new Vector2(translate.value.x.Resolve(local.width), translate.value.y.Resolve(local.height));
                }

                return new Rect(origin.x + local.x, origin.y + local.y, local.width, local.height);
            }
        }

        private static float Resolve(StyleLength length, float percentOf) =>
            length.keyword == StyleKeyword.Undefined ? length.value.Resolve(percentOf) : 0f;

        // ---- manipulators ----

        public void AddManipulator(IManipulator manipulator)
        {
            if (manipulator != null)
            {
                manipulator.target = this;
            }
        }

        public override string ToString() => GetType().Name + " " + name;

        private sealed class ElementTransform : ITransform
        {
            public Quaternion rotation { get; set; } = Quaternion.identity;
        }
    }

    /// <summary>
    /// Unity's ITransform also has position, scale and matrix, but this one has only rotation, and
    /// worldBound does not read it.
    /// </summary>
    public interface ITransform
    {
        Quaternion rotation { get; set; }
    }

    /// <summary>
    /// Unity's style sheet set also offers Remove, Clear, Contains and a count, but this stub has
    /// only Add.
    /// </summary>
    public struct VisualElementStyleSheetSet
    {
        private readonly List<StyleSheet> _sheets;

        internal VisualElementStyleSheetSet(List<StyleSheet> sheets)
        {
            _sheets = sheets;
        }

        public void Add(StyleSheet styleSheet)
        {
            if (styleSheet == null)
            {
                throw new ArgumentNullException(nameof(styleSheet));
            }

            if (!_sheets.Contains(styleSheet))
            {
                _sheets.Add(styleSheet);
            }
        }
    }
}
