/*
 * Helpers that set UI Toolkit inline styles, class lists, focus and transforms on visual elements,
 * plus queries that walk up an element's physical parent chain. Each setter writes straight to the
 * element's inline style and replaces any earlier inline value of that property. Positioning is
 * checked against a fixed 1920×1080 area rather than the real screen size.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Game.UI;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit.Extensions {
    public static class UiToolkitExtensions {
        /// <summary>
        /// Bounds that PositionNextTo checks against, in the same units as the position and
        /// worldBound it compares.
        /// </summary>
        private const int ScreenWidth  = 1920;
        private const int ScreenHeight = 1080;

        /// <summary>
        /// Puts the element right of or below the point, and flips it to the left or above only
        /// when it would pass the edge and the flipped place still starts at zero or more. For
        /// example, x = 1800, width 200, offset 10 gives 2010 &gt; 1920, then 1800 − 200 − 10 =
        /// 1590 ≥ 0, so left becomes 1590. When neither side fits, e.g. x = 100 and width 1900, it
        /// stays on the right and overflows. The size comes from worldBound, i.e. the element's
        /// current laid-out bounds.
        /// </summary>
        public static void PositionNextTo(this VisualElement element, Vector2 position, Vector2 offset) {
            if (position.x + element.worldBound.size.x + offset.x > ScreenWidth) {
                if (position.x - element.worldBound.size.x - offset.x >= 0) {
                    element.style.left = position.x - element.worldBound.size.x - offset.x;
                } else {
                    element.style.left = position.x + offset.x;
                }
            } else {
                element.style.left = position.x + offset.x;
            }

            if (position.y + element.worldBound.size.y + offset.y > ScreenHeight) {
                if (position.y - element.worldBound.size.y - offset.y >= 0) {
                    element.style.top = position.y - element.worldBound.size.y - offset.y;
                } else {
                    element.style.top = position.y + offset.y;
                }
            } else {
                element.style.top = position.y + offset.y;
            }
        }

        public static void RemoveFromClassList(this VisualElement visualElement, Predicate<string> predicate) {
            // ToArray copies the matching names first, so the class list isn't changed while it is
            // still being enumerated.
            var classNamesToRemove = visualElement.GetClasses().Where(className => predicate(className)).ToArray();
            
            foreach (var classNameToRemove in classNamesToRemove) {
                visualElement.RemoveFromClassList(classNameToRemove);
            }
        }
        
        public static void RemoveFromClassList(this VisualElement visualElement, IEnumerable<string> classNames) {
            foreach (var className in classNames) {
                visualElement.RemoveFromClassList(className);
            }
        }
        
        public static void EnableInClassList(this VisualElement visualElement, IEnumerable<Tuple<string, bool>> values) {
            // Each tuple holds a class name and whether that class should be on or off.
            foreach (var (classNames, value) in values) {
                visualElement.EnableInClassList(classNames, value);
            }
        }
        
        /// <summary>
        /// Returns the same element, typed as its concrete type, so calls can be chained.
        /// </summary>
        public static T SetDisplay<T>(this T visualElement, bool flex) where T : VisualElement {
            visualElement.style.display = flex ? DisplayStyle.Flex : DisplayStyle.None;
            return visualElement;
        }
        
        /// <summary>
        /// Unlike SetDisplay(false), Hidden still keeps the element's layout space.
        /// </summary>
        public static void SetVisibility(this VisualElement visualElement, bool visible) {
            visualElement.style.visibility = visible ? Visibility.Visible : Visibility.Hidden;
        }
        
        public static void AddToClassList(this VisualElement visualElement, IEnumerable<string> classNames) {
            foreach (var className in classNames) {
                visualElement.AddToClassList(className);
            }
        }
        
        public static void SetRotation(this VisualElement visualElement, float angleInDegree) {
            // Rotates about the Z axis, i.e. in the plane of the screen.
            visualElement.transform.rotation = Quaternion.AngleAxis(angleInDegree, Vector3.forward);
        }

        public static void SetTransitionTimingFunction(this VisualElement visualElement, EasingMode easingMode) {
            // The transition setters each wrap one value in a one-item list, so they replace any
            // earlier list of several entries.
            visualElement.style.transitionTimingFunction =
                    new StyleList<EasingFunction>(new List<EasingFunction> { new EasingFunction(easingMode) });
        }

        public static void SetTransitionDuration(this VisualElement visualElement, TimeValue value) {
            visualElement.style.transitionDuration =
                    new StyleList<TimeValue>(new List<TimeValue> { value });
        }

        public static void SetUnityBackgroundImageTintColor(this VisualElement visualElement, StyleKeyword styleKeyword) {
            visualElement.style.unityBackgroundImageTintColor = new StyleColor(styleKeyword);
        }

        public static void SetTransitionProperty(this VisualElement visualElement, string stylePropertyName) {
            visualElement.style.transitionProperty = new StyleList<StylePropertyName>(new List<StylePropertyName> {
                new StylePropertyName(stylePropertyName)
            });
        }

        /// <summary>
        /// The keyword overloads set the whole property to a style keyword rather than to a list.
        /// </summary>
        public static void SetTransitionProperty(this VisualElement visualElement, StyleKeyword styleKeyword) {
            visualElement.style.transitionProperty = new StyleList<StylePropertyName>(styleKeyword);
        }

        public static void SetUnityBackgroundImageTintColor(this VisualElement visualElement, Color color) {
            visualElement.style.unityBackgroundImageTintColor = new StyleColor(color);
        }
        
        public static void SetTransitionDuration(this VisualElement visualElement, float durationInSeconds) {
            visualElement.style.transitionDuration = new StyleList<TimeValue>(new List<TimeValue> {
                new TimeValue(durationInSeconds)
            });
        }

        public static void SetTransitionDuration(this VisualElement visualElement, StyleKeyword styleKeyword) {
            visualElement.style.transitionDuration = new StyleList<TimeValue>(styleKeyword);
        }

        public static void FocusAndSetCursorToEnd(this TextField textField) {
            textField.Focus();
            var textLength = textField.value.Length;
            // Equal start and end give an empty selection with the cursor after the last
            // character; "abc" gives SelectRange(3, 3).
            textField.SelectRange(textLength, textLength);
        }

        public static bool AnyOpacityInHierarchyIsZero(this VisualElement visualElement) {
            var element = visualElement;

            // do-while checks the element itself before its ancestors and stops after the root,
            // whose parent is null.
            do {
                // resolvedStyle holds the computed value, so opacity from stylesheets counts too;
                // only exactly 0 matches, and 0.01 does not.
                if (element.resolvedStyle.opacity == 0) {
                    return true;
                }

                // hierarchy.parent is the physical parent, not the logical parent used for content
                // containers.
                element = element.hierarchy.parent;
            } while (element != null);

            return false;
        }
        
        public static bool AnyDisplayNoneInHierarchy(this VisualElement visualElement) {
            var element = visualElement;

            do {
                if (element.resolvedStyle.display == DisplayStyle.None) {
                    return true;
                }

                element = element.hierarchy.parent;
            } while (element != null);

            return false;
        }
        
        /// <summary>
        /// Builds a dotted path starting at the root, e.g. root "a", child "b", element "c" gives
        /// "a.b.c"; unnamed ancestors give empty segments such as ".b.c".
        /// </summary>
        public static string NameInHierarchy(this VisualElement visualElement) {
            var name = visualElement.name;

            var parent = visualElement.hierarchy.parent;
            while (parent != null) {
                name = parent.name + "." + name;
                parent = parent.hierarchy.parent;
            }

            return name;
        }

        public static void TranslatePixel(this VisualElement visualElement, Vector2 translation) {
            // Sets both axes in pixels and replaces any earlier translate, including a percentage
            // one.
            visualElement.style.translate = new StyleTranslate(new Translate(new Length(translation.x, LengthUnit.Pixel), new Length(translation.y, LengthUnit.Pixel)));
        }

        public static void SetOpacity(this VisualElement visualElement, float opacity) {
            visualElement.style.opacity = opacity;
        }

        public static void SetScale(this VisualElement visualElement, Vector2 scale) {
            visualElement.style.scale = new StyleScale(scale);
        }

        public static void SetBackgroundImage(this VisualElement visualElement, Sprite sprite) {
            visualElement.style.backgroundImage = new StyleBackground(sprite);
        }

        public static void SetColor(this VisualElement visualElement, Color color) {
            visualElement.style.color = color;
        }
    }
}
