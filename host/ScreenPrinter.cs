using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Host
{
    /// <summary>
    /// The screen as text: the shown documents, back to front, with their labels, buttons (and other elements that
    /// take clicks) and fields, then the world-space canvases that are not faded out, then the world; an element the
    /// game marks active (its "active" class, lit on the screen) says so.
    /// </summary>
    public static class ScreenPrinter
    {
        /// <summary>
        /// The documents in their panel's order, as it draws them (the sorting order places them, the game may move them).
        /// </summary>
        public static UIDocument[] ShownDocuments()
        {
            return Object.FindObjectsOfType<UIDocument>()
                .Where(document => document.rootVisualElement?.panel != null)
                .OrderBy(document => document.rootVisualElement.hierarchy.parent.IndexOf(document.rootVisualElement))
                .ToArray();
        }

        public static string Print()
        {
            var builder = new StringBuilder();
            foreach (UIDocument document in ShownDocuments())
            {
                builder.AppendLine($"== {document.gameObject.name}");
                Print(document.rootVisualElement, builder, 1);
            }

            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
            {
                if (canvas.GetComponent<CanvasGroup>() is not { alpha: > 0f } group)
                {
                    continue;
                }

                builder.AppendLine($"== {(canvas.transform.parent ?? canvas.transform).name.Replace("(Clone)", "")} (in the world)");
                Print(canvas.transform, group.interactable, builder, 1);
            }

            WorldPrinter.Print(builder);
            return builder.ToString();
        }

        /// <summary>
        /// A world-space canvas (uGUI): its active texts and buttons, "[text] #name" (disabled when it or the canvas
        /// group takes no clicks).
        /// </summary>
        private static void Print(Transform transform, bool interactable, StringBuilder builder, int depth)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (!child.activeSelf)
                {
                    continue;
                }

                string indent = new string(' ', 2 * depth);
                if (child.GetComponent<UnityEngine.UI.Button>() is { } button)
                {
                    string text = Render(child.GetComponentInChildren<TMP_Text>(true)?.text);
                    string disabled = button.interactable && interactable ? "" : " (disabled)";
                    builder.AppendLine($"{indent}[{text}] #{child.name}{disabled}");
                    continue;
                }

                if (child.GetComponent<TMP_Text>() is { text.Length: > 0 } label)
                {
                    builder.AppendLine(indent + Render(label.text));
                }

                Print(child.transform, interactable, builder, depth + 1);
            }
        }

        public static bool IsShown(VisualElement element)
        {
            return element.resolvedStyle.display != DisplayStyle.None && element.resolvedStyle.visibility != Visibility.Hidden;
        }

        private static void Print(VisualElement element, StringBuilder builder, int depth)
        {
            if (!IsShown(element))
            {
                return;
            }

            string line = Describe(element);
            if (line != null)
            {
                string disabled = element.enabledInHierarchy ? "" : " (disabled)";
                string active = element.ClassListContains("active") ? " (active)" : "";
                builder.Append(new string(' ', 2 * depth)).Append(line).Append(active).AppendLine(disabled);
            }

            if (element is TextElement and not Button or BaseField<bool> or BaseField<float> or BaseField<int> or BaseField<string>)
            {
                return;
            }

            for (int i = 0; i < element.hierarchy.childCount; i++)
            {
                Print(element.hierarchy[i], builder, depth + 1);
            }
        }

        private static string Describe(VisualElement element)
        {
            string name = string.IsNullOrEmpty(element.name) ? "" : $" #{element.name}";
            return element switch
            {
                Button button => $"[{Render(button.text)}]{name}",
                Label label => string.IsNullOrEmpty(label.text) ? null : Render(label.text),
                Toggle toggle => $"[{(toggle.value ? "x" : " ")}] {Render(toggle.label ?? toggle.text)}{name}",
                Slider slider => $"{Render(slider.label)}: {slider.value:0.##}{name}",
                SliderInt slider => $"{Render(slider.label)}: {slider.value}{name}",
                DropdownField dropdown => $"{Render(dropdown.label)}: <{Render(dropdown.value)}>{name}",
                TextField textField => $"{Render(textField.label)}: [{textField.value}]{name}",
                _ when ClickSimulator.Clickable(element) => $"[]{name}",
                _ => null
            };
        }

        /// <summary>
        /// Renders the rich text: &lt;allcaps&gt; in capitals, the other tags left out.
        /// </summary>
        public static string Render(string text)
        {
            if (text == null)
            {
                return "";
            }

            text = Regex.Replace(text, "<allcaps>(.*?)</allcaps>", match => match.Groups[1].Value.ToUpperInvariant(), RegexOptions.Singleline);
            return Regex.Replace(text, "<[^>]+>", "").Replace("\n", " / ");
        }
    }
}
