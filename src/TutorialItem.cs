/*
 * Asset for one tutorial entry: label, text, level, a position with enter and exit ranges, a
 * repeat count, an image, an inventory item name, a display delay and an active flag. m_next links
 * entries into a chain.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "TutorialItem", menuName = "Tutorial/Item", order = 1)]
public class TutorialItem : ScriptableObject
{
    public bool m_active = true;
    public string m_label;
    public string m_text;
    public int m_level;
    public Vector3 m_position;
    public Vector3 m_rangeEnter;
    public Vector3 m_rangeExit;
    public TutorialItem m_next;
    public int m_repeatCount=1;
    public Sprite m_image;
    public string m_itemInventory;
    public float m_displayDelay;
    
}
