using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Host
{
    /// <summary>
    /// The screen as text: the shown documents, back to front, with their labels, buttons and fields, then the world.
    /// </summary>
    public static class ScreenPrinter
    {
        public static UIDocument[] ShownDocuments()
        {
            return Object.FindObjectsOfType<UIDocument>()
                .Where(document => document.rootVisualElement?.panel != null)
                .OrderBy(document => document.sortingOrder)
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

            WorldPrinter.Print(builder);
            return builder.ToString();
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
                builder.Append(new string(' ', 2 * depth)).Append(line).AppendLine(disabled);
            }

            if (element is TextElement or BaseField<bool> or BaseField<float> or BaseField<int> or BaseField<string>)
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
