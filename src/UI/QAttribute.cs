/*
 * Fills view fields from their UI Toolkit template. QAttribute marks a field with a dot-separated
 * element path. ResolveQueryAttributes walks that path from the view's TemplateRoot and writes the
 * element it finds into the field by reflection. Field lists are gathered once per view type and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RALVALOR.Core.Util.Logging;
using UnityEngine;
using UnityEngine.UIElements;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI
{
    [AttributeUsage(AttributeTargets.Field)]
    public class QAttribute : Attribute
    {
        public string Q { get; }

        public QAttribute(string q)
        {
            Q = q;
        }
    }

    public static class QAttributeExtensions
    {
        /// <summary>
        /// Keyed by the compile-time type T, not the runtime type. A view passed as its base type
        /// therefore gets only the base's fields.
        /// </summary>
        private static readonly IDictionary<Type, IList<Tuple<FieldInfo, QAttribute>>> TypeCache =
            new Dictionary<Type, IList<Tuple<FieldInfo, QAttribute>>>();

        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(QAttributeExtensions));

        public static void ResolveQueryAttributes<T>(this T view)
            where T : IView
        {
            var viewType = typeof(T);
            IList<Tuple<FieldInfo, QAttribute>> fieldsInfo;
            if (!TypeCache.ContainsKey(viewType))
            {
                // Collects T and its base classes declared in T's assembly, because GetFields
                // without DeclaredOnly does not return private fields of base classes.
                var fields = viewType.Assembly.GetTypes()
                    .Where(type => type.IsClass)
                    .Where(type => type.IsAssignableFrom(viewType))
                    .SelectMany(type => type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic));
                var fieldsWithAttribute = new List<Tuple<FieldInfo, QAttribute>>();
                foreach (var fieldInfo in fields)
                {
                    var attribute = (QAttribute)fieldInfo.GetCustomAttributes(false)
                        .FirstOrDefault(attribute => attribute is QAttribute);
                    if (attribute != null)
                    {
                        fieldsWithAttribute.Add(Tuple.Create(fieldInfo, attribute));
                    }
                }
                TypeCache.Add(viewType, fieldsWithAttribute);
            }

            fieldsInfo = TypeCache[viewType];
            for (var i = 0; i < fieldsInfo.Count; i++)
            {
                var (fieldInfo, attribute) = fieldsInfo[i];

                var qParts = attribute.Q.Split('.');
                var currentVisualElement = view.TemplateRoot;
                for (var j = 0; j < qParts.Length; j++)
                {
                    var qPart = qParts[j];
                    // Intermediate parts and VisualElement fields use Q by name. For a typed
                    // field, the last part must match both the name and the exact type, so
                    // subclasses of the field type are skipped. For example, 'header.title' on a
                    // Label field finds 'header', then the first Label named 'title' beneath it.
                    if (j < qParts.Length - 1 || fieldInfo.FieldType == typeof(VisualElement))
                    {
                        currentVisualElement = currentVisualElement.Q(qPart);
                    }
                    else
                    {
                        currentVisualElement = currentVisualElement
                            .Query()
                            .Where(e => e.GetType() == fieldInfo.FieldType && qPart.Equals(e.name))
                            .Build()
                            .First();
                    }
                }

                // A missing element is only logged, and null is still written into the field.
                if (currentVisualElement == null)
                {
                    Logger.LogWarning($"Could not find field with name {attribute.Q} of type {fieldInfo.FieldType}");
                }
                
                fieldInfo.SetValue(view, currentVisualElement);
            }
        }
    }
}
