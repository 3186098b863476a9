// Replacement for the I2 Localization package: the languages and terms (read from the
// Resources file I2Languages.csv), the parameter managers and the lookups, only the members the
// game's scripts call.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>Supplies the values of the {[NAME]} parameters in translations.</summary>
    public interface ILocalizationParamsManager
    {
        /// <summary>The value of a parameter, or null when this manager does not know it.</summary>
        string GetParameterValue(string Param);
    }

    /// <summary>
    /// The languages and terms of Resources/I2Languages.csv: a first row "Key,Language1,..." and
    /// one row a term (quoted fields may hold commas, quotes doubled and line breaks). It is read
    /// on first use. The current language starts as the first column.
    /// </summary>
    public static class LocalizationManager
    {
        private const string SourceName = "I2Languages";

        private static List<string> s_languages;
        private static Dictionary<string, string[]> s_terms;
        private static string s_currentLanguage;
        private static List<ILocalizationParamsManager> s_paramManagers = new List<ILocalizationParamsManager>();

        static LocalizationManager()
        {
            PlayerLoop.OnReset += Reset;
        }

        /// <summary>The global parameter managers, asked after the ones on a Localize's own object.</summary>
        public static List<ILocalizationParamsManager> ParamManagers { get { return s_paramManagers; } }

        /// <summary>Setting a language the data has (see HasLanguage) relocalizes every text.</summary>
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return s_currentLanguage ?? string.Empty;
            }
            set
            {
                int index = FindLanguage(value, true, true, false);
                if (index < 0)
                {
                    Debug.LogWarning("I2 Localization: no language " + value);
                    return;
                }
                s_currentLanguage = s_languages[index];
                LocalizeAll(true);
            }
        }

        /// <summary>
        /// Whether the data has a language. allowRegionless also matches a name without its
        /// "(region)" part ("Chinese" and "Chinese (Simplified)"); initialize reads the file first
        /// if it was not read yet (otherwise only what is already loaded counts); skipEmpty ignores a
        /// language column without any translation.
        /// </summary>
        public static bool HasLanguage(string language, bool allowRegionless = true, bool initialize = true, bool skipEmpty = true)
        {
            if (initialize)
            {
                Load();
            }
            return FindLanguage(language, allowRegionless, false, skipEmpty) >= 0;
        }

        /// <summary>
        /// The term in the current language. A cell left empty falls back to the first language that
        /// has it; a term the data does not have gives null.
        /// </summary>
        public static string GetTranslation(string Term)
        {
            Load();
            string[] row;
            if (string.IsNullOrEmpty(Term) || !s_terms.TryGetValue(Term, out row))
            {
                return null;
            }
            int current = s_languages.IndexOf(s_currentLanguage);
            if (current >= 0 && !string.IsNullOrEmpty(row[current]))
            {
                return row[current];
            }
            for (int i = 0; i < row.Length; i++)
            {
                if (!string.IsNullOrEmpty(row[i]))
                {
                    return row[i];
                }
            }
            return null;
        }

        /// <summary>Relocalizes every Localize of the loaded scenes (force: disabled ones too).</summary>
        public static void LocalizeAll(bool Force = false)
        {
            Object[] all = Object.FindObjectsOfType(typeof(Localize));
            foreach (Object item in all)
            {
                ((Localize)item).OnLocalize(Force);
            }
        }

        /// <summary>The global managers' value of a parameter, or null.</summary>
        internal static string GetParameterValue(string name)
        {
            foreach (ILocalizationParamsManager manager in s_paramManagers.ToArray())
            {
                string value = manager != null ? manager.GetParameterValue(name) : null;
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        private static int FindLanguage(string language, bool allowRegionless, bool load, bool skipEmpty)
        {
            if (load)
            {
                Load();
            }
            if (s_languages == null || string.IsNullOrEmpty(language))
            {
                return -1;
            }
            int index = s_languages.IndexOf(language);
            if (index < 0 && allowRegionless)
            {
                string wanted = WithoutRegion(language);
                index = s_languages.FindIndex(l => WithoutRegion(l) == wanted);
            }
            if (index >= 0 && skipEmpty && !HasAnyText(index))
            {
                return -1;
            }
            return index;
        }

        private static string WithoutRegion(string language)
        {
            int paren = language.IndexOf('(');
            return (paren >= 0 ? language.Substring(0, paren) : language).Trim();
        }

        private static bool HasAnyText(int languageIndex)
        {
            foreach (string[] row in s_terms.Values)
            {
                if (!string.IsNullOrEmpty(row[languageIndex]))
                {
                    return true;
                }
            }
            return false;
        }

        private static void Load()
        {
            if (s_terms != null)
            {
                return;
            }
            s_languages = new List<string>();
            s_terms = new Dictionary<string, string[]>();
            TextAsset asset = Resources.Load(SourceName, typeof(TextAsset)) as TextAsset;
            if (asset == null)
            {
                Debug.LogWarning("I2 Localization: Resources/" + SourceName + " not found, no terms");
                return;
            }
            List<List<string>> rows = ParseCsv(asset.text);
            if (rows.Count == 0)
            {
                return;
            }
            // Column 0 is the term; every other named column is a language.
            List<string> header = rows[0];
            List<int> columns = new List<int>();
            for (int c = 1; c < header.Count; c++)
            {
                string name = header[c].Trim();
                if (name.Length > 0)
                {
                    columns.Add(c);
                    s_languages.Add(name);
                }
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                string term = row[0].Trim();
                if (term.Length == 0)
                {
                    continue;
                }
                string[] texts = new string[columns.Count];
                for (int i = 0; i < columns.Count; i++)
                {
                    texts[i] = columns[i] < row.Count ? row[columns[i]] : string.Empty;
                }
                s_terms[term] = texts;
            }
            if (s_currentLanguage == null && s_languages.Count > 0)
            {
                s_currentLanguage = s_languages[0];
            }
        }

        /// <summary>Comma-separated rows; a quoted field may hold commas, line breaks and "" for a quote.</summary>
        private static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            bool rowHasData = false;
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append(ch);
                    }
                }
                else if (ch == '"')
                {
                    quoted = true;
                    rowHasData = true;
                }
                else if (ch == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rowHasData = true;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    if (rowHasData || field.Length > 0)
                    {
                        row.Add(field.ToString());
                        rows.Add(row);
                    }
                    row = new List<string>();
                    field.Clear();
                    rowHasData = false;
                }
                else
                {
                    field.Append(ch);
                    rowHasData = true;
                }
            }
            if (rowHasData || field.Length > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }

        private static void Reset()
        {
            s_languages = null;
            s_terms = null;
            s_currentLanguage = null;
            s_paramManagers = new List<ILocalizationParamsManager>();
        }
    }

    /// <summary>Lookups from scripts.</summary>
    public static class ScriptLocalization
    {
        /// <summary>The term in the current language, or null when the data does not have it.</summary>
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term);
        }
    }
}
