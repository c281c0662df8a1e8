// Stand-in for Unity (UnityEngine.UIElements.IStyle, IResolvedStyle): inline style values, resolved without style sheets, see README.md.
namespace UnityEngine.UIElements
{
    /// <summary>
    /// Holds only these seventeen properties, while Unity's IStyle also has margins, padding,
    /// borders, flex and font properties; code that sets any other style will not compile against
    /// this stub.
    /// </summary>
    public interface IStyle
    {
        StyleEnum<DisplayStyle> display { get; set; }
        StyleEnum<Visibility> visibility { get; set; }
        StyleEnum<Position> position { get; set; }
        StyleFloat opacity { get; set; }
        StyleLength width { get; set; }
        StyleLength height { get; set; }
        StyleLength left { get; set; }
        StyleLength top { get; set; }
        StyleColor color { get; set; }
        StyleColor unityBackgroundImageTintColor { get; set; }
        StyleBackground backgroundImage { get; set; }
        StyleTranslate translate { get; set; }
        StyleScale scale { get; set; }
        StyleRotate rotate { get; set; }
        StyleList<TimeValue> transitionDuration { get; set; }
        StyleList<StylePropertyName> transitionProperty { get; set; }
        StyleList<EasingFunction> transitionTimingFunction { get; set; }
    }

    /// <summary>
    /// Exposes only these ten values, while Unity's IResolvedStyle also resolves colors, margins,
    /// borders and flex values.
    /// </summary>
    public interface IResolvedStyle
    {
        DisplayStyle display { get; }
        Visibility visibility { get; }
        Position position { get; }
        float opacity { get; }
        float width { get; }
        float height { get; }
        float paddingTop { get; }
        float paddingLeft { get; }
        float paddingRight { get; }
        float paddingBottom { get; }
    }

    // The element's inline style: every value starts as StyleKeyword.Null (not set).
    internal sealed class InlineStyle : IStyle
    {
        public StyleEnum<DisplayStyle> display { get; set; } = StyleKeyword.Null;
        public StyleEnum<Visibility> visibility { get; set; } = StyleKeyword.Null;
        public StyleEnum<Position> position { get; set; } = StyleKeyword.Null;
        public StyleFloat opacity { get; set; } = StyleKeyword.Null;
        public StyleLength width { get; set; } = StyleKeyword.Null;
        public StyleLength height { get; set; } = StyleKeyword.Null;
        public StyleLength left { get; set; } = StyleKeyword.Null;
        public StyleLength top { get; set; } = StyleKeyword.Null;
        public StyleColor color { get; set; } = StyleKeyword.Null;
        public StyleColor unityBackgroundImageTintColor { get; set; } = StyleKeyword.Null;
        public StyleBackground backgroundImage { get; set; } = StyleKeyword.Null;
        public StyleTranslate translate { get; set; } = StyleKeyword.Null;
        public StyleScale scale { get; set; } = StyleKeyword.Null;
        public StyleRotate rotate { get; set; } = StyleKeyword.Null;
        public StyleList<TimeValue> transitionDuration { get; set; } = StyleKeyword.Null;
        public StyleList<StylePropertyName> transitionProperty { get; set; } = StyleKeyword.Null;
        public StyleList<EasingFunction> transitionTimingFunction { get; set; } = StyleKeyword.Null;
    }

    // Values from the inline style where one is set, the UI Toolkit defaults otherwise; sizes come from the layout.
    internal sealed class ResolvedStyle : IResolvedStyle
    {
        private readonly VisualElement _element;

        public ResolvedStyle(VisualElement element)
        {
            _element = element;
        }

        private IStyle Inline => _element.style;

        public DisplayStyle display
        {
            get
            {
                var value = Inline.display;
                if (value.keyword == StyleKeyword.None)
                {
                    return DisplayStyle.None;
                }

                return value.keyword == StyleKeyword.Undefined ? value.value : DisplayStyle.Flex;
            }
        }

        public Visibility visibility
        {
            get
            {
                // Visibility is inherited: a hidden parent hides its children unless they say otherwise.
                for (var element = _element; element != null; element = element.hierarchy.parent)
                {
                    var value = element.style.visibility;
                    if (value.keyword == StyleKeyword.Undefined)
                    {
                        return value.value;
                    }
                }

                return Visibility.Visible;
            }
        }

        public Position position => Inline.position.keyword == StyleKeyword.Undefined ? Inline.position.value : Position.Relative;

        public float opacity => Inline.opacity.keyword == StyleKeyword.Undefined ? Inline.opacity.value : 1f;

        public float width => _element.layout.width;

        public float height => _element.layout.height;

        // There are no padding styles in the stand-in.
        public float paddingTop => 0f;
        public float paddingLeft => 0f;
        public float paddingRight => 0f;
        public float paddingBottom => 0f;
    }
}
