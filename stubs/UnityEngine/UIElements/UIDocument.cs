// Stand-in for Unity (UnityEngine.UIElements.UIDocument, StyleSheet): a MonoBehaviour whose root element joins the panel of its PanelSettings, see README.md.
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public sealed class UIDocument : MonoBehaviour
    {
        private static readonly Dictionary<VisualElement, UIDocument> Owners = new Dictionary<VisualElement, UIDocument>();

        // Serialized like Unity's: Object.Instantiate copies these, and the copy builds a root of its own.
        [SerializeField] private VisualTreeAsset _visualTreeAsset;
        [SerializeField] private PanelSettings _panelSettings;
        [SerializeField] private float _sortingOrder;
        private TemplateContainer _root;
        private bool _disabled;
        private bool _destroyed;

        // A TemplateContainer named "<GameObject name>-container" holding a clone of visualTreeAsset.
        public VisualElement rootVisualElement
        {
            get
            {
                if (!_destroyed && (_root == null || !Owners.TryGetValue(_root, out var owner) || owner != this))
                {
                    _root = new TemplateContainer(_visualTreeAsset != null ? _visualTreeAsset.name : null)
                    {
                        name = gameObject.name + "-container",
                        pickingMode = PickingMode.Ignore,
                    };
                    Owners[_root] = this;
                    _visualTreeAsset?.CloneTree(_root);
                }

                return _root;
            }
        }

        public VisualTreeAsset visualTreeAsset
        {
            get => _visualTreeAsset;
            set
            {
                _visualTreeAsset = value;
                var root = (TemplateContainer)rootVisualElement;
                root.Clear();
                root.templateId = value != null ? value.name : null;
                value?.CloneTree(root);
            }
        }

        public PanelSettings panelSettings
        {
            get => _panelSettings;
            set
            {
                if (_panelSettings == value)
                {
                    return;
                }

                Detach();
                _panelSettings = value;
                // Attach at once (also before OnEnable ran, e.g. while a scene is built), but not for a disabled
                // document nor one of a prefab (a prefab lives in no scene).
                if (!_disabled && enabled && gameObject.activeInHierarchy && gameObject.scene.IsValid())
                {
                    Attach();
                }
            }
        }

        // Documents of a panel are ordered by sortingOrder: the higher one is drawn over (after) the lower ones.
        public float sortingOrder
        {
            get => _sortingOrder;
            set
            {
                _sortingOrder = value;
                if (_root != null && _panelSettings != null && rootVisualElement.hierarchy.parent == _panelSettings.panel.visualTree)
                {
                    Attach();
                }
            }
        }

        private void OnEnable()
        {
            _disabled = false;
            Attach();
        }

        private void OnDisable()
        {
            _disabled = true;
            Detach();
        }

        private void OnDestroy()
        {
            Detach();
            _destroyed = true;
            if (_root != null && Owners.TryGetValue(_root, out var owner) && owner == this)
            {
                Owners.Remove(_root);
            }
        }

        private void Attach()
        {
            if (_panelSettings == null)
            {
                return;
            }

            var root = rootVisualElement;
            var visualTree = _panelSettings.panel.visualTree;
            var index = 0;
            var oldIndex = -1;
            for (var i = 0; i < visualTree.hierarchy.childCount; i++)
            {
                var other = visualTree.hierarchy[i];
                if (other == root)
                {
                    oldIndex = i;
                    continue;
                }

                var otherOrder = Owners.TryGetValue(other, out var document) ? document._sortingOrder : 0f;
                if (otherOrder <= _sortingOrder)
                {
                    index++;
                }
            }

            // Moving within the panel: Insert takes the index as if the root were still in its old place.
            if (oldIndex >= 0 && oldIndex <= index)
            {
                index++;
            }

            visualTree.hierarchy.Insert(index, root);
        }

        private void Detach()
        {
            if (_root != null && Owners.TryGetValue(_root, out var owner) && owner == this)
            {
                _root.RemoveFromHierarchy();
            }
        }
    }

    // There are no USS style sheets in the stand-in: a StyleSheet is a plain object.
    public class StyleSheet : ScriptableObject
    {
    }
}
