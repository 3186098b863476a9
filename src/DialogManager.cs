/*
 * Loads the dialog XML for the game's current language from Resources and parses each TEXT element
 * into a Dialog of colored lines. It shows those lines one at a time through a TextMeshPro child
 * of m_uiText. StartDialog selects a dialog by its position in m_dialogs and shows its first line.
 * advance steps to the next line and, after the last, clears and hides the text and returns true.
 * m_currentDialog is -1 while no dialog is running.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    public List<Dialog> m_dialogs;

    void Start()
    {
        string l_languageName = string.Empty;
        switch (Singleton<Flashback1992Game>.Instance.m_gameLanguage)
        {
            case Flashback1992Game.GameLanguage.LANG_FR:
                l_languageName = "STRINGS_FR";
                break;
            case Flashback1992Game.GameLanguage.LANG_EN:
                l_languageName = "STRINGS_EN";
                break;
            case Flashback1992Game.GameLanguage.LANG_DE:
                l_languageName = "STRINGS_GR";
                break;
            case Flashback1992Game.GameLanguage.LANG_IT:
                l_languageName = "STRINGS_IT";
                break;
            case Flashback1992Game.GameLanguage.LANG_SP:
                l_languageName = "STRINGS_SP";
                break;
            case Flashback1992Game.GameLanguage.LANG_JP:
                l_languageName = "STRINGS_JP";
                break;
            case Flashback1992Game.GameLanguage.LANG_CT:
                l_languageName = "STRINGS_CT";
                break;
            case Flashback1992Game.GameLanguage.LANG_CS:
                l_languageName = "STRINGS_CS";
                break;
        }

        // The resource path is "Strings/" followed by the suffix chosen for the language above.
        loadDialog("Strings/" + l_languageName);
    }

    public void ListDialog()
    {
        for (int l_d = 0; l_d < m_dialogs.Count; l_d++)
        {
            Debug.Log("Dialog id " + m_dialogs[l_d].m_id + "(" + m_dialogs[l_d].m_lines.Count + ")");
            for (int l_l = 0; l_l < m_dialogs[l_d].m_lines.Count; l_l++)
            {
                Debug.Log(l_l + "- (" + m_dialogs[l_d].m_lines[l_l].m_color.ToString() + ")-" + m_dialogs[l_d].m_lines[l_l].m_text);
            }
        }
    }

    int m_currentDialog = -1;
    int m_currentLine;

    public GameObject m_uiText;

    public void loadDialog(string dialogName)
    {
        // Resources.Load returns null when no such asset exists, and reading .text then throws.
        TextAsset l_XMLTextAsset = (TextAsset)Resources.Load(dialogName, typeof(TextAsset));
        XmlDocument l_me = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched during parsing.
        l_me.XmlResolver = null;
        l_me.LoadXml(l_XMLTextAsset.text);

        List<XmlNode> l_dialogsNode = new List<XmlNode>();
        // Only direct children of the root named TEXT become dialogs; any other element is
        // ignored.
        foreach (XmlNode l_node in l_me.DocumentElement.ChildNodes)
        {
            if (l_node.Name == "TEXT")
                l_dialogsNode.Add(l_node);
        }

        m_dialogs = new List<Dialog>();
        // The color lives outside the dialog loop, so a COLOR set in one TEXT carries into later
        // dialogs until changed; white applies until the first COLOR.
        Color l_color = Color.white;
        for (int l_d = 0; l_d < l_dialogsNode.Count; l_d++)
        {
            Dialog l_newDialog = new Dialog();
            // Parse throws if the id attribute is absent or not an integer.
            l_newDialog.m_id = Int32.Parse(l_dialogsNode[l_d].Attributes["id"].InnerText);
            l_newDialog.m_lines = new List<DialogLine>();
            m_dialogs.Add(l_newDialog);

            string l_newLine = string.Empty;
            DialogLine l_newMessage = new DialogLine();
            // LINE appends its text, BREAK_N appends a space, BREAK_B closes the current line, and
            // COLOR changes the color of lines closed after it.
            foreach (XmlNode l_message in l_dialogsNode[l_d].ChildNodes)
            {
                if (l_message.Name == "LINE")
                {
                    if (l_message.InnerText.Length > 0)
                        l_newLine += l_message.InnerText;
                }
                else if (l_message.Name == "BREAK_N")
                {
                    l_newLine += " ";
                }
                else if (l_message.Name == "BREAK_B")
                {
                    // A line takes the color current when it is closed, not when its text began; a
                    // BREAK_B with no text before it still adds an empty line.
                    l_newMessage.m_color = l_color;
                    l_newMessage.m_text = l_newLine;
                    l_newDialog.m_lines.Add(l_newMessage);
                    l_newMessage = new DialogLine();
                    l_newLine = string.Empty;
                }
                else if (l_message.Name == "COLOR")
                {
                    UInt32 l_val = UInt32.Parse(l_message.Attributes["val"].InnerText);
                    // Two values map to preset colors. Others are read as packed bytes: low byte
                    // red, next green, third blue. For example, 255 gives (1,0,0) and 65280 gives
                    // (0,1,0).
                    if (l_val == 0xECEB)
                        l_color = Color.yellow;
                    else if (l_val == 0xEAE9)
                        l_color = Color.green;
                    else
                        l_color = new Color((l_val & 0xFF) / 255f, ((l_val >> 8) & 0xFF) / 255f, ((l_val >> 16) & 0xFF) / 255f);
                }
            }
            // Text left after the last BREAK_B still becomes a final line, while an empty tail
            // adds nothing.
            if (l_newLine.Length > 0)
            {
                l_newMessage.m_color = l_color;
                l_newMessage.m_text = l_newLine;
                l_newDialog.m_lines.Add(l_newMessage);
                l_newLine = string.Empty;
            }
        }
    }

    public void StartDialog(int dialogId)
    {
        Debug.Log("Starting dialog " + dialogId);

        // The check is against list positions, since dialogId indexes m_dialogs rather than
        // matching m_id.
        if (dialogId < 0 || dialogId >= m_dialogs.Count)
        {
            Debug.LogError("DialogId : wrong value " + dialogId + "- must be >=0 & <" + m_dialogs.Count);
            return;
        }
        m_currentDialog = dialogId;
        m_currentLine = 0;
        setText(m_currentDialog, m_currentLine);
    }

    void setText(int dialogId, int textId)
    {
        // A missing m_uiText or an out-of-range line leaves the display unchanged.
        if (m_uiText && textId < m_dialogs[dialogId].m_lines.Count)
        {
            m_uiText.SetActive(true);
            m_uiText.GetComponentInChildren<TMPro.TextMeshProUGUI>().SetText(m_dialogs[dialogId].m_lines[textId].m_text);
            m_uiText.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = m_dialogs[dialogId].m_lines[textId].m_color;
        }
    }

    /// <summary>
    /// Returns true when nothing remains to show, either because no dialog is running or because
    /// the last line has been passed; returns false while lines remain.
    /// </summary>
    public bool advance()
    {
        if (m_currentDialog < 0)
        {
            Debug.LogError("No dialog Started");
            return true;
        }

        if (m_currentLine + 1 < m_dialogs[m_currentDialog].m_lines.Count)
        {
            m_currentLine++;
            setText(m_currentDialog, m_currentLine);
            return false;
        }
        // Ending a dialog requires m_uiText to be assigned, and resetting m_currentDialog makes
        // later advance calls return true until StartDialog runs again.
        m_uiText.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = string.Empty;
        m_uiText.SetActive(false);
        m_currentDialog = -1;
        return true;
    }
}
