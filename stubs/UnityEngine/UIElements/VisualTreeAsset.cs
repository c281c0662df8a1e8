// Stand-in for Unity (UnityEngine.UIElements.VisualTreeAsset): a UXML file read with System.Xml.Linq and cloned into elements, see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public class VisualTreeAsset : ScriptableObject
    {
        private static readonly Dictionary<string, Func<VisualElement>> Factories = new Dictionary<string, Func<VisualElement>>
        {
            ["VisualElement"] = () => new VisualElement(),
            ["BindableElement"] = () => new BindableElement(),
            ["TextElement"] = () => new TextElement(),
            ["Label"] = () => new Label(),
            ["Button"] = () => new Button(),
            ["Toggle"] = () => new Toggle(),
            ["Slider"] = () => new Slider(),
            ["SliderInt"] = () => new SliderInt(),
            ["DropdownField"] = () => new DropdownField(),
            ["TextField"] = () => new TextField(),
            ["ScrollView"] = () => new ScrollView(),
        };

        private XElement _uxml;
        private string _directory;

        // Stand-in only: reads a UXML file; the asset's name is the file name without extension.
        public static VisualTreeAsset Load(string path)
        {
            var fullPath = Path.GetFullPath(path);
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException("UXML file not found: " + fullPath, fullPath);
            }

            var asset = CreateInstance<VisualTreeAsset>();
            asset.name = Path.GetFileNameWithoutExtension(fullPath);
            asset._uxml = XDocument.Load(fullPath).Root;
            asset._directory = Path.GetDirectoryName(fullPath);
            return asset;
        }

        public TemplateContainer Instantiate()
        {
            var container = new TemplateContainer(name);
            CloneTree(container);
            return container;
        }

        public void CloneTree(VisualElement target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (_uxml == null)
            {
                return;
            }

            var templates = new Dictionary<string, string>();
            foreach (var node in _uxml.Elements())
            {
                if (node.Name.LocalName == "Template")
                {
                    templates[Attribute(node, "name")] = ResolveTemplatePath(Attribute(node, "src") ?? Attribute(node, "path"));
                }
            }

            foreach (var node in _uxml.Elements())
            {
                var element = Build(node, templates);
                if (element != null)
                {
                    target.Add(element);
                }
            }
        }

        private VisualElement Build(XElement node, Dictionary<string, string> templates)
        {
            var tag = node.Name.LocalName;
            // Style nodes are dropped, so no style sheet named in the UXML reaches any element,
            // whereas Unity adds the sheets named by Style to the cloned elements.
            if (tag == "Template" || tag == "Style" || tag == "AttributeOverrides")
            {
                return null;
            }

            VisualElement element;
            if (tag == "Instance")
            {
                var templateName = Attribute(node, "template");
                if (templateName == null || !templates.TryGetValue(templateName, out var templatePath))
                {
                    throw new InvalidOperationException($"UXML {name}: unknown template '{templateName}'");
                }

                var instance = new TemplateContainer(templateName);
                Load(templatePath).CloneTree(instance);
                foreach (var overrides in node.Elements().Where(child => child.Name.LocalName == "AttributeOverrides"))
                {
                    ApplyOverrides(instance, overrides);
                }

                element = instance;
            }
            else
            {
                // An unknown tag becomes a plain VisualElement, and only the tag's local name is
                // matched. Unity instead looks up the namespace-qualified type among its
                // registered element factories, which include custom elements.
                element = Factories.TryGetValue(tag, out var factory) ? factory() : new VisualElement();
            }

            ApplyAttributes(element, node);
            foreach (var childNode in node.Elements())
            {
                var child = Build(childNode, templates);
                if (child != null)
                {
                    element.Add(child);
                }
            }

            return element;
        }

        private static void ApplyOverrides(VisualElement instance, XElement overrides)
        {
            var elementName = Attribute(overrides, "element-name");
            foreach (var target in instance.Query(elementName).Build())
            {
                ApplyAttributes(target, overrides);
            }
        }

        private static void ApplyAttributes(VisualElement element, XElement node)
        {
            foreach (var attribute in node.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                {
                    continue;
                }

                var value = attribute.Value;
                // Attributes not handled below, such as the inline style attribute, binding-path
                // or view-data-key, are ignored here, while Unity applies them to the element.
                switch (attribute.Name.LocalName)
                {
                    case "name":
                        element.name = value;
                        break;
                    case "class":
                        foreach (var className in value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                        {
                            element.AddToClassList(className);
                        }

                        break;
                    case "text":
                        if (element is TextElement textElement)
                        {
                            textElement.text = value;
                        }
                        else if (element is Toggle toggle)
                        {
                            toggle.text = value;
                        }

                        break;
                    case "tooltip":
                        element.tooltip = value;
                        break;
                    case "picking-mode":
                        element.pickingMode = Enum.Parse<PickingMode>(value, true);
                        break;
                    case "focusable":
                        element.focusable = bool.Parse(value);
                        break;
                    case "label":
                        SetLabel(element, value);
                        break;
                    case "max-length" when element is TextField textField:
                        textField.maxLength = ParseInt(value);
                        break;
                    case "readonly" when element is TextField textField:
                        textField.isReadOnly = bool.Parse(value);
                        break;
                    case "page-size" when element is SliderInt sliderInt:
                        sliderInt.pageSize = ParseFloat(value);
                        break;
                }
            }

            // Range and choices before the value, so that the value is clamped / found among the choices.
            var low = Attribute(node, "low-value");
            var high = Attribute(node, "high-value");
            var choices = Attribute(node, "choices");
            var index = Attribute(node, "index");
            var fieldValue = Attribute(node, "value");
            switch (element)
            {
                case Slider slider:
                    if (low != null) slider.lowValue = ParseFloat(low);
                    if (high != null) slider.highValue = ParseFloat(high);
                    if (fieldValue != null) slider.SetValueWithoutNotify(ParseFloat(fieldValue));
                    break;
                case SliderInt sliderInt:
                    if (low != null) sliderInt.lowValue = ParseInt(low);
                    if (high != null) sliderInt.highValue = ParseInt(high);
                    if (fieldValue != null) sliderInt.SetValueWithoutNotify(ParseInt(fieldValue));
                    break;
                case Toggle toggle:
                    if (fieldValue != null) toggle.SetValueWithoutNotify(bool.Parse(fieldValue));
                    break;
                case DropdownField dropdown:
                    if (choices != null) dropdown.choices = choices.Split(',').Select(choice => choice.Trim()).ToList();
                    if (fieldValue != null) dropdown.SetValueWithoutNotify(fieldValue);
                    if (index != null) dropdown.index = ParseInt(index);
                    break;
                case TextField textField:
                    if (fieldValue != null) textField.SetValueWithoutNotify(fieldValue);
                    break;
            }
        }

        private static void SetLabel(VisualElement element, string label)
        {
            switch (element)
            {
                case BaseField<bool> field:
                    field.label = label;
                    break;
                case BaseField<float> field:
                    field.label = label;
                    break;
                case BaseField<int> field:
                    field.label = label;
                    break;
                case BaseField<string> field:
                    field.label = label;
                    break;
            }
        }

        private string ResolveTemplatePath(string src)
        {
            if (src == null)
            {
                throw new InvalidOperationException($"UXML {name}: a Template without src");
            }

            var query = src.IndexOf('?');
            if (query >= 0)
            {
                src = src.Substring(0, query);
            }

            var path = Path.Combine(_directory, src);
            if (File.Exists(path))
            {
                return path;
            }

            // Unity writes project paths (project://database/Assets/...): look for the file next to this one.
            return Path.Combine(_directory, Path.GetFileName(src));
        }

        private static string Attribute(XElement node, string attributeName) => node.Attribute(attributeName)?.Value;

        private static float ParseFloat(string value) => float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);

        private static int ParseInt(string value) => int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }
}
