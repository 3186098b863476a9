/*
 * While a joystick is player 0's last active controller, keeps the ScrollRect on this object
 * scrolled horizontally to the item selected in the EventSystem. The position comes from the
 * selected object's sibling index and the content's child count, not from its geometry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired;

public class ScrollRectPosition : MonoBehaviour {
    private RectTransform scrollRectTransform;
    private ScrollRect scroll;
    private RectTransform contentPanel;
    
    private RectTransform selectedRectTransform;
    private GameObject lastSelected;

    public float m_normalizedPosition;
    public int m_id;
    public int m_count;
    public float m_lerpspeed;

    private Player					m_player;

    // Use this for initialization
    private void Start () {
        scrollRectTransform = GetComponent<RectTransform>();
        scroll = GetComponent<ScrollRect>();
        contentPanel = scroll.content;
        m_player = ReInput.players.GetPlayer(0);
    }
    
    // Update is called once per frame
    private void Update () {
    	Controller	c = m_player.controllers.GetLastActiveController();
    	if (c != null && c.type == ControllerType.Joystick) {
	        // This runs every frame and sets the position directly, so the scroll jumps to the
	        // item instead of easing toward it.
	        GameObject selected = EventSystem.current.currentSelectedGameObject;

	        if (selected == null) {
	            return;
	        }
	        CenterToItem(selected); 
	        lastSelected = selected;
	    }
    }

    public void CenterToItem(GameObject obj) {
        RectTransform itemRectTransform = obj.GetComponent<RectTransform>();
        if (itemRectTransform != null) {
            // The index is taken within obj's own parent, while the count is of scroll.content's
            // children. The position therefore lines up only when obj is a direct child of the
            // content.
            m_id = obj.transform.GetSiblingIndex();
            m_count = scroll.content.transform.childCount;
            // Index over last index: with 5 children, item 2 gives 2/4 = 0.5. A single child
            // stays at 0.
            scroll.horizontalNormalizedPosition = m_count > 1 ? ((float)m_id) / ((float)(m_count-1)) : 0f;
        }
        else {
            Debug.LogError( obj.name + "does not have a RectTransform");
        }
    }
}
