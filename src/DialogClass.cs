/*
 * Plain data holders: a dialog is an id plus ordered lines, each carrying a text color.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Dialog
{
    public int m_id;
    public List<DialogLine> m_lines;
}
public class DialogLine
{
    public Color m_color;
    public string m_text;
}
