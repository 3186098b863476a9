/*
 * Pools and ages the cutscene caption objects. addText either refreshes a caption already showing
 * with the same key, position and colour, or allocates a pooled or new prefab instance and sets it
 * up. ManualUpdate must be called once per tick. It adds one to each caption's m_life unless the
 * game reports a yield sync or a text lock, and frees every caption that reaches m_lifeMax back to
 * the pool. So a caption stays visible only while addText keeps being called for it. Reset
 * destroys everything, and Start must run before any other call because it creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CineTextDisplayManager : MonoBehaviour
{
    public GameObject m_displayPrefab;
    public GameObject m_canvasRoot;
    /// <summary>
    /// m_list holds the captions on screen, and m_clearList is scratch space for the captions to
    /// free this tick.
    /// </summary>
    List<CineTextDisplayItem> m_list;
    List<CineTextDisplayItem> m_clearList;
    /// <summary>
    /// m_instanced records every object ever created, so Reset can destroy the free ones too.
    /// m_freeList holds the inactive objects waiting for reuse.
    /// </summary>
    List<GameObject> m_instanced;
    List<GameObject> m_freeList;

    /// <summary>
    /// Compared with the integer m_life. With 2, a caption that stops being re-added is freed on
    /// the second advancing tick: life goes 0, then 1, then 2.
    /// </summary>
    public float m_lifeMax = 2;



    // Start is called before the first frame update
    void Start()
    {
        m_list = new List<CineTextDisplayItem>();
        m_clearList = new List<CineTextDisplayItem>();
        m_freeList = new List<GameObject>();
        m_instanced = new List<GameObject>();
    }


    /// <summary>
    /// Reuses the first free object, or otherwise instantiates the prefab under the canvas root.
    /// SetParent(false) keeps the prefab's local layout.
    /// </summary>
    GameObject Allocate()
    {
        GameObject gobject;
        if (m_freeList.Count == 0)
        {
            gobject = Instantiate(m_displayPrefab);
            gobject.transform.SetParent(m_canvasRoot.transform, false);
            m_instanced.Add(gobject);
        }
        else
        {
            gobject = m_freeList[0];
            m_freeList.Remove(gobject);
        }
        gobject.SetActive(true);
        return gobject;
    }

    void Free(CineTextDisplayItem _ct)
    {
        GameObject gobject = _ct.gameObject;
        m_freeList.Add(gobject);
        gobject.SetActive(false);
    }

    /// <summary>
    /// Destroys active and pooled objects alike and empties every list, so the next Allocate
    /// instantiates again.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject gobject in m_instanced)
        {
            Destroy(gobject);
        }
        m_instanced.Clear();
        m_list.Clear();
        m_clearList.Clear();
        m_freeList.Clear();
    }

    public void addText( int _key, int _x, int _y, int _color)
    {
        // A caption with the same key, position and colour is already up. Resetting its life keeps
        // it alive, so calling addText every frame does not stack duplicates.
        CineTextDisplayItem ct = exist(_key, _x, _y, _color);
        if(ct!= null)
        {
            ct.m_life = 0;
            return;
        }

        

        // This hint wipes all current captions before the new one is placed.
        if (Singleton<Flashback1992Game>.Instance.m_cineHint.m_clearPrevious[_key])
        {
            Reset();
        }

        GameObject gobject = Allocate();

        ct = gobject.GetComponent<CineTextDisplayItem>();
        if (ct)
        {
            // Key comes before Position so the Position setter finds the text box and reads the
            // hints for this key.
            ct.Key = _key;
            ct.Position = new Vector2(_x, _y);
            ct.m_color = _color;
            ct.m_life = 0;
            m_list.Add(ct);
        }
        else
        {
            Debug.LogError("Cannot find component CineTextDisplayItem on this prefab.");
        }
    }

    CineTextDisplayItem exist(int _key, int _x, int _y, int color)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (m_list[i].Key == _key &&
                m_list[i].Position == new Vector2(_x, _y) &&
                m_list[i].m_color == color)
            {
                return m_list[i];
            }
        }

        return null;
    }

    public void ManualUpdate()
    {
        int yieldSync=0;

        if (Singleton<Flashback1992Game>.Instance)
        {
            yieldSync=Singleton<Flashback1992Game>.Instance.cineGetYieldSync();
        }
        
        for (int i = 0; i < m_list.Count; i++)
        {
            // on avance seulement si on est en fonction
            if (yieldSync == 0 && !Singleton<Flashback1992Game>.Instance.m_cineTextWasLocked)
            {
                // The paused state applies to every caption, so captions do not age while it
                // holds.
                m_list[i].m_life++;
            }
            

            if (m_list[i].m_life >= m_lifeMax)
            {
                // Removal waits for the second loop so m_list is not changed while it is being
                // walked.
                m_clearList.Add(m_list[i]);
            }
        }


        for (int i = 0; i < m_clearList.Count; i++)
        {
            // This check skips entries whose object has already been destroyed.
            if (m_clearList[i])
            {
                m_list.Remove(m_clearList[i]);
                Free(m_clearList[i]);
            }
        }
        m_clearList.Clear();
    }
}
