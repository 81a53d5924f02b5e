/*
 * Maps each public readable and writable instance property of a config object to an Ident named
 * after it. Values are held as text made by each type's TypeDescriptor converter in the invariant
 * culture. InitIdents builds the dictionary, SaveConfigValue copies the object's values into it,
 * and LoadConfigValue converts the text back and sets the properties. A List<T> property is stored
 * item by item in Values; every other type is one string in Value. Both copy methods look up every
 * property by name, so the dictionary must come from InitIdents on the same type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace QuavaVex
{
    /// <summary>
    /// Moves a config's public read-write properties to and from Idents as invariant-culture text.
    /// </summary>
    internal static class ConfigHelper
    {
        public static Dictionary<string, Ident> InitIdents(object config)
        {
            var idents = new Dictionary<string, Ident>();
            foreach (var property in Properties(config))
            {
                var description = (DescriptionAttribute)Attribute.GetCustomAttribute(property, typeof(DescriptionAttribute));
                // Index takes the count before the add, numbering properties 0, 1, 2 in the order
                // reflection returns them.
                idents.Add(property.Name, new Ident
                {
                    Key = property.Name,
                    Index = idents.Count,
                    Description = description?.Description,
                    IsList = ItemType(property.PropertyType) != null
                });
            }

            // Starting from the config's values lets a key missing from the file keep its value.
            SaveConfigValue(config, idents);
            return idents;
        }

        public static void SaveConfigValue(object config, Dictionary<string, Ident> idents)
        {
            foreach (var property in Properties(config))
            {
                var ident = idents[property.Name];
                var value = property.GetValue(config, null);
                if (!ident.IsList)
                {
                    ident.Value = ToText(value);
                    continue;
                }

                ident.Values.Clear();
                // A null list leaves Values empty, so loading it back yields an empty list, not
                // null.
                if (value == null) continue;
                foreach (var item in (IList)value)
                {
                    ident.Values.Add(ToText(item));
                }
            }
        }

        public static void LoadConfigValue(object config, Dictionary<string, Ident> idents)
        {
            foreach (var property in Properties(config))
            {
                var ident = idents[property.Name];
                var itemType = ItemType(property.PropertyType);
                if (itemType == null)
                {
                    property.SetValue(config, FromText(ident.Value, property.PropertyType), null);
                    continue;
                }

                // Each load assigns a new list rather than filling the one already on the object.
                var list = (IList)Activator.CreateInstance(property.PropertyType);
                foreach (var text in ident.Values)
                {
                    list.Add(FromText(text, itemType));
                }

                property.SetValue(config, list, null);
            }
        }

        private static IEnumerable<PropertyInfo> Properties(object config)
        {
            foreach (var property in config.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Get-only properties such as ConfigFile and Description are skipped, so they
                // never reach the file.
                if (property.CanRead && property.CanWrite) yield return property;
            }
        }

        /// <summary>
        /// The item type of a List&lt;T&gt;, or null for any other type.
        /// </summary>
        private static Type ItemType(Type type)
        {
            // Only List<T> itself counts; arrays and other collections are handled as single
            // values.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static string ToText(object value)
        {
            return value == null ? "" : TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        private static object FromText(string text, Type type)
        {
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }
}
