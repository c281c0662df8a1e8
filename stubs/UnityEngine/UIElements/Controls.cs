// Stand-in for Unity (UnityEngine.UIElements controls: TextElement, Label, Button, fields, sliders, dropdowns, TextField, ScrollView, TemplateContainer): see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public class BindableElement : VisualElement
    {
    }

    public class TemplateContainer : BindableElement
    {
        internal TemplateContainer(string templateId)
        {
            this.templateId = templateId;
        }

        public string templateId { get; internal set; }
    }

    public class TextElement : BindableElement
    {
        private string _text = string.Empty;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? string.Empty;
        }
    }

    public class Label : TextElement
    {
        public Label() : this(string.Empty)
        {
        }

        public Label(string text)
        {
            this.text = text;
        }
    }

    /// <summary>
    /// Clicks come only from the Clickable's pointer presses. Unity's Button also clicks on a
    /// NavigationSubmitEvent, so pressing Return on a focused Button does nothing in this stub.
    /// </summary>
    public class Button : TextElement
    {
        private Clickable _clickable;

        public Button() : this(null)
        {
        }

        public Button(Action clickEvent)
        {
            focusable = true;
            clickable = new Clickable(clickEvent);
        }

        public Clickable clickable
        {
            get => _clickable;
            set
            {
                if (_clickable != null && _clickable.target == this)
                {
                    _clickable.target = null;
                }

                _clickable = value;
                if (_clickable != null)
                {
                    AddManipulator(_clickable);
                }
            }
        }

        public event Action clicked
        {
            add
            {
                if (_clickable == null)
                {
                    clickable = new Clickable(value);
                }
                else
                {
                    _clickable.clicked += value;
                }
            }
            remove
            {
                if (_clickable != null)
                {
                    _clickable.clicked -= value;
                }
            }
        }
    }

    public interface INotifyValueChanged<T>
    {
        T value { get; set; }

        void SetValueWithoutNotify(T newValue);
    }

    public static class INotifyValueChangedExtensions
    {
        public static bool RegisterValueChangedCallback<T>(this INotifyValueChanged<T> control, EventCallback<ChangeEvent<T>> callback)
        {
            if (control is CallbackEventHandler handler)
            {
                handler.RegisterCallback(callback);
                return true;
            }

            return false;
        }

        public static bool UnregisterValueChangedCallback<T>(this INotifyValueChanged<T> control, EventCallback<ChangeEvent<T>> callback)
        {
            if (control is CallbackEventHandler handler)
            {
                handler.UnregisterCallback(callback);
                return true;
            }

            return false;
        }
    }

    // A field keeps its value; setting a different value raises a ChangeEvent<T> (when the field is in a panel, as in Unity).
    public abstract class BaseField<TValueType> : BindableElement, INotifyValueChanged<TValueType>
    {
        private TValueType _value;

        protected BaseField()
        {
            focusable = true;
        }

        /// <summary>
        /// label is only stored here. In Unity, setting it also shows the text in a Label child
        /// (labelElement).
        /// </summary>
        public string label { get; set; }

        public virtual TValueType value
        {
            get => _value;
            set
            {
                var newValue = ValidateValue(value);
                if (EqualityComparer<TValueType>.Default.Equals(_value, newValue))
                {
                    return;
                }

                var previous = _value;
                SetValueWithoutNotify(newValue);
                if (panel == null)
                {
                    return;
                }

                using var evt = ChangeEvent<TValueType>.GetPooled(previous, _value);
                Dispatch(evt, this);
            }
        }

        public virtual void SetValueWithoutNotify(TValueType newValue)
        {
            _value = ValidateValue(newValue);
        }

        internal virtual TValueType ValidateValue(TValueType newValue) => newValue;
    }

    public class Toggle : BaseField<bool>
    {
        public Toggle()
        {
            AddManipulator(new Clickable(() => value = !value));
        }

        /// <summary>
        /// text is only stored here. Unity's Toggle shows it in a Label next to the checkmark.
        /// </summary>
        public string text { get; set; }
    }

    // The value stays between lowValue and highValue (either may be the larger one).
    public abstract class BaseSlider<TValueType> : BaseField<TValueType> where TValueType : IComparable<TValueType>
    {
        private TValueType _lowValue;
        private TValueType _highValue;

        internal BaseSlider(TValueType lowValue, TValueType highValue)
        {
            _lowValue = lowValue;
            _highValue = highValue;
        }

        public TValueType lowValue
        {
            get => _lowValue;
            set
            {
                _lowValue = value;
                this.value = this.value;
            }
        }

        public TValueType highValue
        {
            get => _highValue;
            set
            {
                _highValue = value;
                this.value = this.value;
            }
        }

        internal override TValueType ValidateValue(TValueType newValue)
        {
            var lowest = _lowValue;
            var highest = _highValue;
            if (lowest.CompareTo(highest) > 0)
            {
                (lowest, highest) = (highest, lowest);
            }

            if (newValue.CompareTo(lowest) < 0)
            {
                return lowest;
            }

            return newValue.CompareTo(highest) > 0 ? highest : newValue;
        }
    }

    public class Slider : BaseSlider<float>
    {
        public Slider() : base(0f, 10f)
        {
        }
    }

    public class SliderInt : BaseSlider<int>
    {
        public SliderInt() : base(0, 10)
        {
        }

        public float pageSize { get; set; }
    }

    public abstract class BasePopupField<TValueType, TValueChoice> : BaseField<TValueType>
    {
        private List<TValueChoice> _choices = new List<TValueChoice>();

        public virtual List<TValueChoice> choices
        {
            get => _choices;
            set => _choices = value ?? throw new ArgumentNullException(nameof(value));
        }
    }

    // index is the position of value in choices (-1 when the value is not one of them).
    public class PopupField<T> : BasePopupField<T, T>
    {
        private int _index = -1;

        public override List<T> choices
        {
            get => base.choices;
            set
            {
                base.choices = value;
                _index = value.IndexOf(this.value);
            }
        }

        public override T value
        {
            get => base.value;
            set
            {
                _index = choices.IndexOf(value);
                base.value = value;
            }
        }

        public override void SetValueWithoutNotify(T newValue)
        {
            _index = choices.IndexOf(newValue);
            base.SetValueWithoutNotify(newValue);
        }

        public int index
        {
            get => _index;
            set
            {
                if (value == _index)
                {
                    return;
                }

                if (value >= 0 && value < choices.Count)
                {
                    this.value = choices[value];
                    _index = value;
                }
                else
                {
                    this.value = default;
                    _index = -1;
                }
            }
        }
    }

    public class DropdownField : PopupField<string>
    {
    }

    /// <summary>
    /// There is no key handling, so KeyDownEvents sent to a focused TextField leave value as it is.
    /// In Unity, typing edits the text. That also leaves isReadOnly with nothing to block in this
    /// stub.
    /// </summary>
    public class TextField : BaseField<string>
    {
        public TextField()
        {
            SetValueWithoutNotify(string.Empty);
        }

        // -1: no limit.
        public int maxLength { get; set; } = -1;

        public bool isReadOnly { get; set; }

        internal int cursorIndex { get; private set; }

        internal int selectIndex { get; private set; }

        public void SelectRange(int cursorIndex, int selectionIndex)
        {
            var length = value.Length;
            this.cursorIndex = Math.Clamp(cursorIndex, 0, length);
            selectIndex = Math.Clamp(selectionIndex, 0, length);
        }

        internal override string ValidateValue(string newValue)
        {
            newValue ??= string.Empty;
            return maxLength >= 0 && newValue.Length > maxLength ? newValue.Substring(0, maxLength) : newValue;
        }
    }

    // Children go into contentContainer; scrollOffset says how far the content is scrolled.
    public class ScrollView : VisualElement
    {
        /// <summary>
        /// In Unity, the content container sits inside a contentViewport next to a horizontal and a
        /// vertical Scroller. Here it is the only child in the hierarchy, so code that walks the
        /// hierarchy sees a different tree.
        /// </summary>
        private readonly VisualElement _contentContainer;

        public ScrollView()
        {
            _contentContainer = new VisualElement { name = "unity-content-container" };
            hierarchy.Add(_contentContainer);
        }

        public override VisualElement contentContainer => _contentContainer;

        // How far the content is scrolled (not clamped: the stand-in has no real layout).
        public Vector2 scrollOffset { get; set; }

        public float mouseWheelScrollSize { get; set; } = 18f;
    }
}
