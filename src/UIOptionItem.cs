/*
 * Binds a UI slider, toggle or toggle group to one OptionsManager key. Start adds the listeners,
 * loads the stored value into the controls and registers the item with OptionsManager. OnEnable
 * reloads the value, and OnDestroy removes the listeners and unregisters. User changes are written
 * back through SetKey: a float for the slider, a bool for the toggle, and the list index for a
 * toggle group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class UIOptionItem : MonoBehaviour {
    public string               m_optionKey;
    public Slider               m_slider;
    public Toggle               m_toggle;
    public ToggleGroup          m_toggleGroup;
    public List<Toggle>         m_toggleGroupList;

    private UnityAction<float>  m_sliderListener;
    private UnityAction<bool>   m_toggleListener;
    private UnityAction<bool>   m_toggleGroupListener;
    private bool                m_setupMode;

	private void Start () {
        initControl();
        // OnEnable already ran before Start, before initControl built the group list; this call
        // loads the values with the list in place.
        setControlData();
        OptionsManager.Instance.registerItem(this);
    }

    /// <summary>
    /// Reloads on each enable, so the controls show values that changed while the object was
    /// inactive.
    /// </summary>
    public void OnEnable() {
        setControlData();
    }

    public void initControl() {
        if (m_toggle != null) {
            m_toggleListener = new UnityAction<bool>(onToggleChanged);
            m_toggle.onValueChanged.AddListener(m_toggleListener);
        }
        if (m_slider != null) {
            m_sliderListener = new UnityAction<float>(onSliderValueChanged);
            m_slider.onValueChanged.AddListener(m_sliderListener);
        }
        if (m_toggleGroup != null) {
            m_toggleGroupListener = new UnityAction<bool>(OnToggleGroupChanged);
            // The list is rebuilt from the group's direct children that carry a Toggle. A toggle's
            // position in this list is the index stored in the option.
            m_toggleGroupList = new List<Toggle>();

            for (int i = 0; i < m_toggleGroup.transform.childCount; i++) {
                Toggle t = m_toggleGroup.transform.GetChild(i).GetComponent<Toggle>();
                if (t != null) {
                    m_toggleGroupList.Add(t);
                    t.onValueChanged.AddListener(m_toggleGroupListener);
                }
            }
        }
    }

    public void setControlData() {
        if (m_toggle != null) {
            bool value = OptionsManager.Instance.GetKey<bool>(m_optionKey);
            // When isOn actually changes here, the attached listener writes the loaded value back
            // through SetKey.
            m_toggle.isOn = value;
        }
        if (m_slider != null) {
            float value = OptionsManager.Instance.GetKey<float>(m_optionKey);
            m_slider.value = value;
        }
        if (m_toggleGroup != null) {
            // m_setupMode stops OnToggleGroupChanged from saving while the toggles are reset and
            // restored.
            m_setupMode = true;
            for (int i=0; i<m_toggleGroupList.Count; i++) {
                m_toggleGroupList[i].isOn = false;
            }
            int id = OptionsManager.Instance.GetKey<int>(m_optionKey);
            // With three toggles, a stored 2 turns on the third one, while a stored 3 or -1 leaves
            // all toggles off after the clearing loop above.
            if (id >= 0 && id < m_toggleGroupList.Count) {
                m_toggleGroupList[id].isOn = true;
            }
            m_setupMode = false;
        }
    }

    private void OnDestroy() {
        if (m_slider != null) {
            m_slider.onValueChanged.RemoveListener(m_sliderListener);
        }
        if (m_toggle != null) {
            m_toggle.onValueChanged.RemoveListener(m_toggleListener);
        }
        if (m_toggleGroupList != null && m_toggleGroupList.Count > 0 && m_toggleGroupListener != null) {
            for (int i = 0; i < m_toggleGroupList.Count; i++) {
                if (m_toggleGroupList[i] != null) {
                    m_toggleGroupList[i].onValueChanged.RemoveListener(m_toggleGroupListener);
                }
            }
        }
        if (OptionsManager.Instance != null) {
            OptionsManager.Instance.unRegisterItem(this);
        }
    }

    private void onSliderValueChanged(float v) {
        OptionsManager.Instance.SetKey(m_optionKey, v);
    }

    public void onToggleInGroupChanged(int val) {
        OptionsManager.Instance.SetKey(m_optionKey, val);
    }

    public void onToggleChanged(bool val) {
        OptionsManager.Instance.SetKey(m_optionKey, val);
    }

    /// <summary>
    /// This is called for every toggle in the group, both when it turns on and when it turns off.
    /// Only an on event saves, using the first active toggle of the ToggleGroup and its position in
    /// m_toggleGroupList.
    /// </summary>
    public void OnToggleGroupChanged(bool val) {
        if (m_setupMode)
        {
            return;
        }
        if (val) {
            IEnumerable<Toggle> toggle = m_toggleGroup.ActiveToggles();
            IEnumerator<Toggle> toggleIterartor = toggle.GetEnumerator();
            toggleIterartor.MoveNext();
            Toggle t = toggleIterartor.Current;
            if (t != null) {
                // An active toggle that is not in m_toggleGroupList saves nothing.
                for (int i = 0; i < m_toggleGroupList.Count; i++) {
                    if (m_toggleGroupList[i] == t) {
                        OptionsManager.Instance.SetKey(m_optionKey, i);
                        break;
                    }
                }
            }
        }
    }
}
