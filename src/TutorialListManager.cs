/*
 * Fills a scrolling menu with one button per tutorial in the assigned list and shows the selected
 * tutorial's image, name and description in a detail panel. Buttons are matched to tutorials by
 * their order under the content object, and the panel resets to the first tutorial whenever the
 * menu is disabled.
 */
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;
using I2.Loc;
using System;
using SelviVio;
using TMPro;

public class TutorialListManager : MonoBehaviour {

    public ScrolRectCenterToItem m_scrollCenter;

    public TutorialList m_currentList;

    public GameObject m_buttonPrefab;
    public GameObject m_content;

    public UIElement m_uiElement;

    public Image m_image;
    public Localize m_description;
    public Localize m_turtorialName;
    // Use this for initialization
    void Start()
    {
        // Each button's sibling index must equal its list index, because tutorialSelected maps
        // clicks back by that index; this holds only if m_content starts with no children.
        for (int index = 0; index < m_currentList.m_tutorialList.Count; ++index)
        {
            TutorialItem tutorialItem = m_currentList.m_tutorialList[index];
            GameObject createButton = GameObject.Instantiate(m_buttonPrefab);
            if (createButton)
            {
                createButton.SetActive(true);

                createButton.transform.SetParent(m_content.transform);
                // Resets the scale, which SetParent by default adjusts to keep the world scale.
                createButton.transform.localScale = Vector3.one;

                TextMeshProUGUI buttonLabel = createButton.GetComponentInChildren<TextMeshProUGUI>();

                Localize localizeComponent = buttonLabel.gameObject.GetComponent<Localize>();
                if (localizeComponent)
                {
                    localizeComponent.SetTerm(tutorialItem.m_label);
                }

                var Scrollrect = createButton.GetComponent<ScrollRectItem>();
                if (Scrollrect)
                {
                    Scrollrect.m_scroll = m_scrollCenter;
                }
            }
        }

        // Requires at least one tutorial; child 0 becomes the initially selected button.
        m_uiElement.selectedButton = m_content.transform.GetChild(0).gameObject;

        setWindowInfos(0);
    }

    public void OnDisable()
    {
        setWindowInfos(0); 
    }

    public void tutorialSelected(GameObject obj)
    {
        int index = obj.transform.GetSiblingIndex();

        if (index < 0 || index >= m_currentList.m_tutorialList.Count)
        {
            Debug.LogError("Invalid sibling index " + index + " for " + obj.name);
            return;
        }

        setWindowInfos(index);
    }

    void setWindowInfos(int id)
    {
        // No bounds check here; callers pass 0 or an index already checked by tutorialSelected.
        TutorialItem currentTutorialItem = m_currentList.m_tutorialList[id];
        m_image.overrideSprite = currentTutorialItem.m_image;

        m_description.SetTerm(currentTutorialItem.m_text);
        m_turtorialName.SetTerm(currentTutorialItem.m_label);
    }

}
