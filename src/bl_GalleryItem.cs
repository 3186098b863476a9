using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the image gallery, on the manager's item prefab. The entry nearest the gallery's
/// centre becomes the manager's selection; a locked entry shows the manager's locked
/// sprite instead of its icon.
/// </summary>
public class bl_GalleryItem : MonoBehaviour
{
    public Image m_IconImage;
    public Text m_NameText;
    public ParticleSystem m_particle;
    public Camera m_currentCamera;
    public bool OnCenter = false;
    public bool m_unlocked = false;
    // An entry further than this, in item widths, from the centre never takes the selection.
    public float m_centerRange = 0.5f;
    public float m_itemWidth = 200f;
    public Vector3 m_centerScale = new Vector3(1.2f, 1.2f, 1f);

    string m_name;
    Sprite m_icon;
    bl_GalleryManager m_manager;

    bl_GalleryManager Manager
    {
        get
        {
            if (m_manager == null)
            {
                GameObject go = GameObject.Find(bl_GalleryManager.UGFName);
                if (go != null)
                {
                    m_manager = go.GetComponent<bl_GalleryManager>();
                }
            }
            return m_manager;
        }
    }

    public void GetInfo(string name, Sprite icon)
    {
        m_name = name;
        m_icon = icon;
        if (m_NameText)
        {
            m_NameText.text = name;
        }
        unlock(m_unlocked);
    }

    public void unlock(bool unlocked)
    {
        m_unlocked = unlocked;
        if (m_IconImage)
        {
            m_IconImage.sprite = (m_unlocked || Manager == null) ? m_icon : Manager.m_lockedSprite;
        }
    }

    public void CenterEvent(bool centered)
    {
        transform.localScale = centered ? m_centerScale : Vector3.one;
    }

    /// <summary>
    /// Puts the entry back to the look of its current centring and lock.
    /// </summary>
    public void refreshAnimations()
    {
        CenterEvent(OnCenter);
        unlock(m_unlocked);
    }

    /// <summary>
    /// Takes the selection when this entry is within range of the centre and nearer to it than the
    /// selected entry. Nothing is selected before the centre object is shown.
    /// </summary>
    public void OnUpdate()
    {
        bl_GalleryManager manager = Manager;
        if (manager == null || OnCenter || manager.m_centerObject == null || !manager.m_centerObject.activeInHierarchy)
        {
            return;
        }
        float distance = distanceToCenter(manager);
        if (distance > m_centerRange)
        {
            return;
        }
        bl_GalleryItem selected = manager.m_selectedItem;
        // The manager is still handing the selection over from this entry.
        if (selected == this)
        {
            return;
        }
        if (selected == null || !selected.OnCenter || distance < selected.distanceToCenter(manager))
        {
            manager.setSelectedItem(this);
        }
    }

    /// <summary>
    /// In item widths. A horizontal scroll at normalized position p brings the entry of index
    /// p * (count - 1) to the centre; outside a scroll, the distance to the centre object counts.
    /// </summary>
    float distanceToCenter(bl_GalleryManager manager)
    {
        ScrollRect scroll = GetComponentInParent<ScrollRect>();
        int count = transform.parent ? transform.parent.childCount : 1;
        if (scroll && count > 1)
        {
            return Mathf.Abs(scroll.horizontalNormalizedPosition * (count - 1) - transform.GetSiblingIndex());
        }
        return Mathf.Abs(transform.position.x - manager.m_centerObject.transform.position.x) / m_itemWidth;
    }

    public void playParticle()
    {
        if (m_particle)
        {
            m_particle.Play();
        }
    }

    public void OpenFullWindow()
    {
        if (Manager)
        {
            Manager.FullWindow(true, m_name, m_icon);
        }
    }
}
