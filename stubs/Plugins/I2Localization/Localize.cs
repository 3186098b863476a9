// Replacement for the I2 Localization package: the Localize component that writes a term's
// translation into the text of its object, only the members the game's scripts call.
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    /// <summary>
    /// Writes the translation of its term into the TextMeshProUGUI (or else the Text) of its object,
    /// with each {[NAME]} replaced by the value of the first parameter manager that knows it: the
    /// components of this object that are ILocalizationParamsManager first, then
    /// LocalizationManager.ParamManagers; an unknown parameter stays as written. It localizes when
    /// enabled, when its term is set and when asked (OnLocalize, LocalizationManager.LocalizeAll).
    /// </summary>
    public class Localize : MonoBehaviour
    {
        private static readonly Regex s_parameter = new Regex(@"\{\[(.*?)\]\}");

        /// <summary>The term (the key of a row of I2Languages.csv).</summary>
        public string m_term;

        public string Term
        {
            get { return m_term; }
            set { m_term = value; }
        }

        /// <summary>Sets the term and writes its translation at once, active or not.</summary>
        public void SetTerm(string primary)
        {
            m_term = primary;
            Write();
        }

        /// <summary>
        /// Writes the translation again (the language or the parameters may have changed). A
        /// component that is not active and enabled waits for its OnEnable, unless forced.
        /// </summary>
        public void OnLocalize(bool Force = false)
        {
            if (!Force && !isActiveAndEnabled)
            {
                return;
            }
            Write();
        }

        private void OnEnable()
        {
            Write();
        }

        private void Write()
        {
            // No term: the text keeps what the scene or a script put there.
            if (string.IsNullOrEmpty(m_term))
            {
                return;
            }
            // A term missing from the data is shown as it is: the scripts also hand over ready
            // strings as terms (for example the HUD item names from the engine), and a wrong key is
            // then visible rather than hidden behind an old text.
            string translation = LocalizationManager.GetTranslation(m_term) ?? m_term;
            translation = s_parameter.Replace(translation, match => ParameterValue(match.Groups[1].Value) ?? match.Value);

            TextMeshProUGUI tmp = GetComponent<TextMeshProUGUI>();
            if (tmp != null)
            {
                tmp.text = translation;
                return;
            }
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = translation;
            }
        }

        private string ParameterValue(string name)
        {
            foreach (Component component in GetComponents<Component>())
            {
                ILocalizationParamsManager local = component as ILocalizationParamsManager;
                if (local != null)
                {
                    string value = local.GetParameterValue(name);
                    if (value != null)
                    {
                        return value;
                    }
                }
            }
            return LocalizationManager.GetParameterValue(name);
        }
    }
}
