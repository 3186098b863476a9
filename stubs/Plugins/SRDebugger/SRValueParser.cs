// Replacement for the SRDebugger package (its SRF helpers): turns the options panel's text into a
// property's value.
using System;
using System.Globalization;

namespace SRF
{
    internal static class SRValueParser
    {
        /// <summary>
        /// Parses text as the given type: bool (true/false, on/off, yes/no, 1/0), enums by name or
        /// number, numbers in the invariant culture, strings as they are. Throws FormatException.
        /// </summary>
        public static object Parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (text == null)
            {
                throw new FormatException("no value given for a " + type.Name);
            }
            string t = text.Trim();
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                return t.Length == 0 || t.Equals("null", StringComparison.OrdinalIgnoreCase) ? null : Parse(t, nullable);
            }
            if (type == typeof(bool))
            {
                switch (t.ToLowerInvariant())
                {
                    case "true": case "on": case "yes": case "1": return true;
                    case "false": case "off": case "no": case "0": return false;
                }
                throw new FormatException("'" + text + "' is not a bool");
            }
            if (type.IsEnum)
            {
                object value;
                if (Enum.TryParse(type, t, true, out value) && (Enum.IsDefined(type, value) || char.IsDigit(t[0]) || t[0] == '-'))
                {
                    return value;
                }
                throw new FormatException("'" + text + "' is not one of " + string.Join(", ", Enum.GetNames(type)));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                try
                {
                    return Convert.ChangeType(t, type, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    if (e is FormatException || e is OverflowException || e is InvalidCastException)
                    {
                        throw new FormatException("'" + text + "' is not a " + type.Name);
                    }
                    throw;
                }
            }
            throw new FormatException("a " + type.Name + " cannot be set from text");
        }

        public static string Format(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null && !(value is Enum) ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
