/*
 * Configures a TextMeshPro label once in Start. It either auto-sizes between m_scaleMin and
 * m_scaleMax or uses the fixed m_fixedSize. The choice follows the m_ScaleOnStandaloneWin flag.
 */
using UnityEngine;
using TMPro;

public class PlatformTMProScale : MonoBehaviour {
    public TextMeshProUGUI  m_text;

    public bool m_ScaleOnSwitch;
    public bool m_ScaleOnIPhone = true;
    public bool m_ScaleOnAndroid = true;
    public bool m_ScaleOnPS4;
    public bool m_ScaleOnXBoxOne;
    public bool m_ScaleOnStandaloneWin;
    public bool m_ScaleOnStandaloneMac;
    public bool m_ScaleOnOther;

    public float m_scaleMin = 18f;
    public float m_scaleMax = 50f;
    public float m_fixedSize = 50f;

    private void Start () {
        // Falls back to a TextMeshProUGUI on this object when none was assigned; if neither
        // exists, setupText does nothing.
        if (m_text == null) {
            m_text = GetComponent<TextMeshProUGUI>();
        }
        setupText(m_ScaleOnStandaloneWin);
    }

    private void setupText(bool autoSize) {
        if (m_text == null) {
            return;
        }
        m_text.enableAutoSizing = autoSize;
        // Auto-size mode sets only the size bounds and leaves fontSize alone; fixed mode sets only
        // fontSize.
        if (autoSize) {
            m_text.fontSizeMin = m_scaleMin;
            m_text.fontSizeMax = m_scaleMax;
        } else {
            m_text.fontSize = m_fixedSize;
        }
    }
}
