/*
 * select passes this object to the assigned centring component and does nothing when none is set.
 */
using UnityEngine;

public class ScrollRectItem : MonoBehaviour
{
    public ScrolRectCenterToItem m_scroll;

    public void select()
    {



        if (m_scroll)
        {
            m_scroll.CenterToItem(gameObject);
        }
    }
}
