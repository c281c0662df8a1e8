// Stand-in for Unity (UnityEngine.UIElements style values: Length, StyleLength, StyleEnum<T>, ...): plain value holders, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    // Undefined: the style value holds a value. Null: no inline value (the default applies).
    public enum StyleKeyword
    {
        Undefined,
        Null,
        Auto,
        None,
        Initial,
    }

    public enum LengthUnit
    {
        Pixel,
        Percent,
    }

    public enum TimeUnit
    {
        Second,
        Millisecond,
    }

    public enum DisplayStyle
    {
        Flex,
        None,
    }

    public enum Visibility
    {
        Visible,
        Hidden,
    }

    public enum Position
    {
        Relative,
        Absolute,
    }

    public enum PickingMode
    {
        Position,
        Ignore,
    }

    public enum EasingMode
    {
        Ease,
        EaseIn,
        EaseOut,
        EaseInOut,
        Linear,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInCirc,
        EaseOutCirc,
        EaseInOutCirc,
        EaseInElastic,
        EaseOutElastic,
        EaseInOutElastic,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseInBounce,
        EaseOutBounce,
        EaseInOutBounce,
    }

    public struct Length
    {
        public Length(float value) : this(value, LengthUnit.Pixel)
        {
        }

        public Length(float value, LengthUnit unit)
        {
            this.value = value;
            this.unit = unit;
        }

        public float value { get; set; }
        public LengthUnit unit { get; set; }

        public static Length Percent(float value) => new Length(value, LengthUnit.Percent);

        public static implicit operator Length(float value) => new Length(value, LengthUnit.Pixel);

        // Pixels, a percentage taken of the given size.
        internal float Resolve(float percentOf) => unit == LengthUnit.Percent ? percentOf * value / 100f : value;

        public override string ToString() => unit == LengthUnit.Percent ? value + "%" : value + "px";
    }

    public struct TimeValue
    {
        public TimeValue(float value) : this(value, TimeUnit.Second)
        {
        }

        public TimeValue(float value, TimeUnit unit)
        {
            this.value = value;
            this.unit = unit;
        }

        public float value { get; set; }
        public TimeUnit unit { get; set; }

        public static implicit operator TimeValue(float value) => new TimeValue(value);

        public override string ToString() => unit == TimeUnit.Second ? value + "s" : value + "ms";
    }

    public struct EasingFunction
    {
        public EasingFunction(EasingMode mode)
        {
            this.mode = mode;
        }

        public EasingMode mode { get; set; }

        public static implicit operator EasingFunction(EasingMode easingMode) => new EasingFunction(easingMode);
    }

    public struct StylePropertyName
    {
        private readonly string _name;

        public StylePropertyName(string propertyName)
        {
            _name = propertyName;
        }

        public static implicit operator StylePropertyName(string propertyName) => new StylePropertyName(propertyName);

        public override string ToString() => _name;
    }

    public struct Translate
    {
        public Translate(Length x, Length y) : this(x, y, 0f)
        {
        }

        public Translate(Length x, Length y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Length x { get; set; }
        public Length y { get; set; }
        public float z { get; set; }
    }

    public struct Scale
    {
        public Scale(Vector2 scale) : this(new Vector3(scale.x, scale.y, 1f))
        {
        }

        public Scale(Vector3 scale)
        {
            value = scale;
        }

        public Vector3 value { get; set; }
    }

    /// <summary>
    /// Unity's Angle also holds a unit (degree, gradian, radian or turn). This one has none, and
    /// its value is always taken as degrees.
    /// </summary>
    public struct Angle
    {
        public Angle(float value)
        {
            this.value = value;
        }

        // Degrees.
        public float value { get; set; }

        public static implicit operator Angle(float value) => new Angle(value);
    }

    public struct Rotate
    {
        public Rotate(Angle angle)
        {
            this.angle = angle;
        }

        public Angle angle { get; set; }
    }

    public struct Background
    {
        public Sprite sprite { get; set; }
        public Texture2D texture { get; set; }

        public static Background FromSprite(Sprite s) => new Background { sprite = s };

        public static Background FromTexture2D(Texture2D t) => new Background { texture = t };
    }

    public struct StyleLength
    {
        public StyleLength(float v) : this(new Length(v))
        {
        }

        public StyleLength(Length v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleLength(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Length value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleLength(float v) => new StyleLength(v);
        public static implicit operator StyleLength(Length v) => new StyleLength(v);
        public static implicit operator StyleLength(StyleKeyword keyword) => new StyleLength(keyword);

        public override string ToString() => keyword == StyleKeyword.Undefined ? value.ToString() : keyword.ToString();
    }

    public struct StyleFloat
    {
        public StyleFloat(float v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleFloat(StyleKeyword keyword)
        {
            value = 0f;
            this.keyword = keyword;
        }

        public float value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleFloat(float v) => new StyleFloat(v);
        public static implicit operator StyleFloat(StyleKeyword keyword) => new StyleFloat(keyword);

        public override string ToString() => keyword == StyleKeyword.Undefined ? value.ToString() : keyword.ToString();
    }

    public struct StyleColor
    {
        public StyleColor(Color v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleColor(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Color value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleColor(Color v) => new StyleColor(v);
        public static implicit operator StyleColor(StyleKeyword keyword) => new StyleColor(keyword);
    }

    public struct StyleEnum<T> where T : struct, IConvertible
    {
        public StyleEnum(T v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleEnum(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public T value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleEnum<T>(T v) => new StyleEnum<T>(v);
        public static implicit operator StyleEnum<T>(StyleKeyword keyword) => new StyleEnum<T>(keyword);

        public override string ToString() => keyword == StyleKeyword.Undefined ? value.ToString() : keyword.ToString();
    }

    public struct StyleBackground
    {
        public StyleBackground(Background v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleBackground(Sprite v) : this(Background.FromSprite(v))
        {
        }

        public StyleBackground(Texture2D v) : this(Background.FromTexture2D(v))
        {
        }

        public StyleBackground(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Background value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleBackground(Background v) => new StyleBackground(v);
        public static implicit operator StyleBackground(StyleKeyword keyword) => new StyleBackground(keyword);
    }

    public struct StyleList<T>
    {
        public StyleList(List<T> v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleList(StyleKeyword keyword)
        {
            value = null;
            this.keyword = keyword;
        }

        public List<T> value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleList<T>(List<T> v) => new StyleList<T>(v);
        public static implicit operator StyleList<T>(StyleKeyword keyword) => new StyleList<T>(keyword);
    }

    public struct StyleTranslate
    {
        public StyleTranslate(Translate v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleTranslate(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Translate value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleTranslate(Translate v) => new StyleTranslate(v);
        public static implicit operator StyleTranslate(StyleKeyword keyword) => new StyleTranslate(keyword);
    }

    public struct StyleScale
    {
        public StyleScale(Scale v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleScale(Vector2 v) : this(new Scale(v))
        {
        }

        public StyleScale(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Scale value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleScale(Scale v) => new StyleScale(v);
        public static implicit operator StyleScale(StyleKeyword keyword) => new StyleScale(keyword);
    }

    public struct StyleRotate
    {
        public StyleRotate(Rotate v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleRotate(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Rotate value { get; set; }
        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleRotate(Rotate v) => new StyleRotate(v);
        public static implicit operator StyleRotate(StyleKeyword keyword) => new StyleRotate(keyword);
    }
}
