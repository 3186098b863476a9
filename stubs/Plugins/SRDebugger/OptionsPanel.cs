// Replacement for the SRDebugger package: its options panel, driven by the host instead of a UI.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using SRF;

namespace SRDebugger
{
    /// <summary>
    /// One entry of the options panel: a public property (a value to read or set) or a public
    /// method without parameters (a button).
    /// </summary>
    public sealed class OptionEntry
    {
        internal PropertyInfo m_property;
        internal MethodInfo m_method;
        internal object m_target;
        internal int m_index;

        public string Category { get; internal set; }
        public string DisplayName { get; internal set; }
        public string MemberName { get; internal set; }
        public bool IsMethod { get { return m_method != null; } }
        public Type ValueType { get { return m_property == null ? null : m_property.PropertyType; } }
        public bool CanWrite { get { return m_property != null && m_property.CanWrite && m_property.GetSetMethod() != null; } }

        public object GetValue()
        {
            return m_property == null ? null : m_property.GetValue(m_target, null);
        }

        public override string ToString()
        {
            if (IsMethod)
            {
                return "[" + Category + "] " + DisplayName + " (" + MemberName + "()): button";
            }
            string value;
            try
            {
                value = SRValueParser.Format(GetValue());
            }
            catch (TargetInvocationException e)
            {
                value = "<" + e.InnerException.GetType().Name + ">";
            }
            return "[" + Category + "] " + DisplayName + " (" + MemberName + "): " + ValueType.Name + " = " + value + (CanWrite ? "" : " (read-only)");
        }
    }

    /// <summary>
    /// Lists the options object's public properties and parameterless methods by category
    /// (System.ComponentModel.CategoryAttribute, else "Default") and display name (any attribute
    /// named DisplayNameAttribute, with a DisplayName property or a Name field, else the member
    /// name), in category order of first appearance, then in declaration order. Run invokes a
    /// method, reads a property, or sets it from text. The options object is the game's
    /// SROptions.Current, found by reflection since this assembly cannot name the game's.
    /// </summary>
    public static class OptionsPanel
    {
        private static object s_target;

        static OptionsPanel()
        {
            UnityEngine.PlayerLoop.OnReset += () => s_target = null;
        }

        private static object Target
        {
            get
            {
                if (s_target == null)
                {
                    s_target = FindGameOptions();
                }
                return s_target;
            }
        }

        public static List<OptionEntry> List()
        {
            object target = Target;
            List<OptionEntry> entries = new List<OptionEntry>();
            if (target == null)
            {
                return entries;
            }
            Type type = target.GetType();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            foreach (MemberInfo member in type.GetMembers(flags))
            {
                PropertyInfo property = member as PropertyInfo;
                MethodInfo method = member as MethodInfo;
                if (member.DeclaringType == typeof(object))
                {
                    continue;
                }
                if (property != null && (property.GetGetMethod() == null || property.GetIndexParameters().Length > 0))
                {
                    continue;
                }
                if (method != null && (method.IsSpecialName || method.IsGenericMethod || method.GetParameters().Length > 0 || method.ReturnType != typeof(void)))
                {
                    continue;
                }
                if (property == null && method == null)
                {
                    continue;
                }
                OptionEntry entry = new OptionEntry();
                entry.m_property = property;
                entry.m_method = method;
                entry.m_target = target;
                // Method tokens follow declaration order; a property is placed by its getter.
                entry.m_index = property != null ? property.GetGetMethod().MetadataToken : method.MetadataToken;
                entry.MemberName = member.Name;
                CategoryAttribute category = (CategoryAttribute)Attribute.GetCustomAttribute(member, typeof(CategoryAttribute));
                entry.Category = category != null ? category.Category : "Default";
                entry.DisplayName = ReadAttribute(member, "DisplayNameAttribute", "DisplayName", "Name") as string ?? member.Name;
                entries.Add(entry);
            }
            List<string> categories = new List<string>();
            entries.Sort((a, b) => a.m_index.CompareTo(b.m_index));
            foreach (OptionEntry e in entries)
            {
                if (!categories.Contains(e.Category))
                {
                    categories.Add(e.Category);
                }
            }
            entries.Sort((a, b) =>
            {
                int c = categories.IndexOf(a.Category).CompareTo(categories.IndexOf(b.Category));
                return c != 0 ? c : a.m_index.CompareTo(b.m_index);
            });
            return entries;
        }

        /// <summary>
        /// The whole panel, one line per entry.
        /// </summary>
        public static string Describe()
        {
            StringBuilder text = new StringBuilder();
            foreach (OptionEntry e in List())
            {
                text.AppendLine(e.ToString());
            }
            return text.ToString();
        }

        /// <summary>
        /// The entry whose member name is name (exactly, else ignoring case) or whose display name
        /// is name ignoring case; null if none.
        /// </summary>
        public static OptionEntry Find(string name)
        {
            List<OptionEntry> entries = List();
            OptionEntry found = entries.Find(e => e.MemberName == name);
            if (found == null)
            {
                found = entries.Find(e => string.Equals(e.MemberName, name, StringComparison.OrdinalIgnoreCase));
            }
            if (found == null)
            {
                found = entries.Find(e => string.Equals(e.DisplayName, name, StringComparison.OrdinalIgnoreCase));
            }
            return found;
        }

        /// <summary>
        /// A method is invoked (value must be null). A property is read when value is null, else
        /// set from value parsed as its type. Returns a line saying what was done. Throws
        /// ArgumentException for an unknown name, a value given to a button, a read-only property
        /// or a value that does not parse; an exception thrown by the member itself comes out as
        /// it is.
        /// </summary>
        public static string Run(string name, string value = null)
        {
            OptionEntry entry = Find(name);
            if (entry == null)
            {
                throw new ArgumentException("no option named '" + name + "'");
            }
            try
            {
                if (entry.IsMethod)
                {
                    if (value != null)
                    {
                        throw new ArgumentException(entry.MemberName + " is a button and takes no value");
                    }
                    entry.m_method.Invoke(entry.m_target, null);
                    return entry.DisplayName + ": invoked " + entry.MemberName + "()";
                }
                if (value == null)
                {
                    return entry.DisplayName + ": " + entry.MemberName + " = " + SRValueParser.Format(entry.GetValue());
                }
                if (!entry.CanWrite)
                {
                    throw new ArgumentException(entry.MemberName + " is read-only");
                }
                object parsed;
                try
                {
                    parsed = SRValueParser.Parse(value, entry.ValueType);
                }
                catch (FormatException e)
                {
                    throw new ArgumentException(entry.MemberName + ": " + e.Message);
                }
                entry.m_property.SetValue(entry.m_target, parsed, null);
                return entry.DisplayName + ": " + entry.MemberName + " = " + SRValueParser.Format(entry.GetValue());
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static object ReadAttribute(MemberInfo member, string attributeName, string propertyName, string fieldName)
        {
            foreach (Attribute attribute in Attribute.GetCustomAttributes(member, true))
            {
                Type type = attribute.GetType();
                if (type.Name != attributeName)
                {
                    continue;
                }
                PropertyInfo property = type.GetProperty(propertyName);
                if (property != null)
                {
                    return property.GetValue(attribute, null);
                }
                FieldInfo field = type.GetField(fieldName);
                if (field != null)
                {
                    return field.GetValue(attribute);
                }
            }
            return null;
        }

        private static object FindGameOptions()
        {
            Type type = Type.GetType("SROptions, Assembly-CSharp");
            if (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType("SROptions");
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            if (type == null)
            {
                return null;
            }
            PropertyInfo current = type.GetProperty("Current", BindingFlags.Static | BindingFlags.Public);
            return current == null ? null : current.GetValue(null, null);
        }
    }
}
