/*
 * Scrolls the ScrollRect on this object toward a list item and then tells the tutorial list
 * manager about the selection. Start must run first because it caches the ScrollRect and
 * RectTransform. The position comes from the item's anchored y and its sibling index, and the
 * first and last items are pinned to the top and bottom.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolRectCenterToItem : MonoBehaviour
{
    
    ScrollRect scroll;
    RectTransform scrollTransform;
    public TutorialListManager m_listManager;

    // Start is called before the first frame update
    void Start()
    {
        scroll = GetComponent<ScrollRect>();
        scrollTransform = GetComponent<RectTransform>();


    }

    public void CenterToItem(GameObject obj)
    {


        RectTransform target = obj.GetComponent<RectTransform>();

        if (target != null)
        {
            // For example, with anchorMin.y 0, anchored y -500 and item 5 of 10: 500 + 0.5 =
            // 500.5, divided by 1000 gives 0.5005, and clamping 1 - 0.5005 gives 0.4995.
            float contentYPos = scrollTransform.anchorMin.y - target.anchoredPosition.y;
            contentYPos = contentYPos + ((float)(obj.transform.GetSiblingIndex()) / (float)scroll.content.transform.childCount);

            contentYPos /= 1000;

            contentYPos = Mathf.Clamp01(1 - contentYPos);

            scroll.verticalNormalizedPosition = contentYPos;
            // The logged value comes before the first/last override below.
            Debug.Log(contentYPos);

            // Index 0 is forced to the top (1) and the last child to the bottom (0), replacing the
            // computed value.
            if (obj.transform.GetSiblingIndex() == 0)
            {
                scroll.verticalNormalizedPosition = 1;
            }
            else if (obj.transform.GetSiblingIndex() == scroll.content.transform.childCount - 1)
            {
                scroll.verticalNormalizedPosition = 0;
            }

            if (m_listManager)
            {
                m_listManager.tutorialSelected(obj);
            }

        }
        else
        {

            Debug.LogError(obj.name + "does not have a RectTransform");
        }
    }
}
