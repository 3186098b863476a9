using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using Doozy.Engine.UI;
using UnityEngine.UI;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Defines the <see cref="StreetArtManager" />.
/// </summary>
public class StreetArtManager : Singleton<StreetArtManager>
{
    /// <summary>
    /// Defines the m_streetArtlist.
    /// </summary>
    public StreetArtList m_streetArtlist;
    /// <summary>
    /// Defines the m_game.
    /// </summary>
    private Flashback1992Game m_game;
    /// <summary>
    /// Defines the m_itemPrefab.
    /// </summary>
    public GameObject m_itemPrefab;
    /// <summary>
    /// Defines the m_resetTime.
    /// </summary>
    public float m_resetTime = 120;
    /// <summary>
    /// Defines the m_editorMode.
    /// </summary>
    public bool m_editorMode = false;
    /// <summary>
    /// Defines the m_cathSound.
    /// </summary>
    public int m_cathSound = 1;

    /// <summary>
    /// Defines the m_activeList.
    /// </summary>
    private List<GameObject> m_activeList;
    /// <summary>
    /// Defines the m_currentLevel.
    /// </summary>
    private int m_currentLevel;
    /// <summary>
    /// Defines the m_currentPlayerLocation.
    /// </summary>
    private Vector3 m_currentPlayerLocation;
    /// <summary>
    /// Defines the m_lastState.
    /// </summary>
    private Flashback1992Game.GameState m_lastState = Flashback1992Game.GameState.kStateMenu;
    /// <summary>
    /// Defines the m_PointNotification.
    /// </summary>
    public GameObject m_PointNotification;
    /// <summary>
    /// Defines the m_panelText.
    /// </summary>
    public TMPro.TextMeshProUGUI m_panelText;

    /// <summary>
    /// The Start.
    /// </summary>
    void Start()
    {
        m_game = Flashback1992Game.Instance;
        initializeCatchedList();
    }

    /// <summary>
    /// The initializeCatchedList.
    /// </summary>
    void initializeCatchedList()
    {
        for (int i = 0; i < m_streetArtlist.m_list.Count; i++)
        {
            StreetArtItem item = m_streetArtlist.m_list[i];
            if (item != null)
            {
                item.m_found = false;
            }
        }
    }

    /// <summary>
    /// The updateCatchedItem.
    /// </summary>
    void updateCatchedItem()
    {
        for (int i = 0; i < m_streetArtlist.m_list.Count; i++)
        {
            StreetArtItem item = m_streetArtlist.m_list[i];
            if (item != null)
            {
                if (item.m_found)
                {
                    float time = Time.unscaledTime - item.m_catchedTime;
                    if (time > m_resetTime)
                    {
                        item.m_found = false;
                    }
                }
            }
        }
    }


    /// <summary>
    /// The reset.
    /// </summary>
    public void reset()
    {
        this.StopAllCoroutines();
        clearActiveList();
        initializeCatchedList();
        UIManager.HideUiElement("Panel_StreetArtPoint");
    }

    /// <summary>
    /// The Update.
    /// </summary>
    void Update()
    {
        int level = m_game.getCurrentGameLevel();
        Vector3 currenPlayerLocation = m_game.getPlayerLocation();

        // Catched item code
        if (!m_editorMode)
        {
            if (m_game.m_state == Flashback1992Game.GameState.kStateGame)
            {
                for (int i = 0; i < m_streetArtlist.m_list.Count; i++)
                {
                    StreetArtItem item = m_streetArtlist.m_list[i];
                    if (item != null)
                    {
                        if ((item.m_level == level) && (item.m_position == currenPlayerLocation))
                        {
                            if (!item.m_found)
                            {
                                item.m_catchedTime = Time.unscaledTime;
                                item.m_found = true;

                                if (item.m_instanced)
                                {
                                    StreetArtObject so = item.m_instanced.GetComponent<StreetArtObject>();
                                    if (so)
                                    {
                                        so.stop();
                                    }

                                    OptionsManager.Instance.AddOneStreetArtPoint();
                                    int NewPoint = OptionsManager.Instance.GetKey<int>("Gallery_Credits");
                                    string text = I2.Loc.LocalizationManager.GetTranslation("Gallery_points") + ": " + NewPoint.ToString();
                                    m_panelText.text = text;
                                    StartCoroutine(showPanelNotification());

                                    // Play sound
                                    Flashback1992Game.Instance.playSoundId(m_cathSound);
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Item might be update if we change the room
        if ((m_currentLevel != level) || (m_currentPlayerLocation.z != currenPlayerLocation.z))
        {
            refreshAsctiveList(level, currenPlayerLocation);
        }

        // Check if jump of level
        if (m_game.m_state != m_lastState)
        {
            if (m_game.m_state == Flashback1992Game.GameState.kStateGame)
            {
                refreshAsctiveList(level, currenPlayerLocation);
            }
            else
            {
                if ((m_activeList != null) && (m_activeList.Count > 0))
                    clearActiveList();
            }
            m_lastState = m_game.m_state;
        }

        m_currentLevel = level;
        m_currentPlayerLocation = currenPlayerLocation;

        // Update CatchedItem list
        updateCatchedItem();
    }


    /// <summary>
    /// The showPanelNotification.
    /// </summary>
    /// <returns>The <see cref="System.Collections.IEnumerator"/>.</returns>
    private System.Collections.IEnumerator showPanelNotification()
    {
        UIManager.ShowUiElement("Panel_StreetArtPoint");
        yield return new WaitForSeconds(3);
        UIManager.HideUiElement("Panel_StreetArtPoint");
    }

    /// <summary>
    /// The saveAsset.
    /// </summary>
    private void saveAsset()
    {
    }

    /// <summary>
    /// The refreshAsctiveList.
    /// </summary>
    /// <param name="level">The level<see cref="int"/>.</param>
    /// <param name="currenPlayerLocation">The currenPlayerLocation<see cref="Vector3"/>.</param>
    private void refreshAsctiveList(int level, Vector3 currenPlayerLocation)
    {
        clearActiveList();
        for (int i = 0; i < m_streetArtlist.m_list.Count; i++)
        {
            StreetArtItem item = m_streetArtlist.m_list[i];
            if (item != null)
            {
                if (item.m_level == level)
                {
                    if (item.m_position.z == currenPlayerLocation.z)
                    {
                        if (!item.m_found)
                        {
                            // instantiate it
                            GameObject new_instance = instantiateItem(item);
                            m_activeList.Add(new_instance);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The clearActiveList.
    /// </summary>
    private void clearActiveList()
    {
        if (m_activeList == null)
        {
            m_activeList = new List<GameObject>();
        }

        for (int i = 0; i < m_activeList.Count; i++)
        {
            if (m_activeList[i])
            {
                GameObject.Destroy(m_activeList[i]);
            }
        }
        m_activeList.Clear();
    }

    /// <summary>
    /// The instantiateItem.
    /// </summary>
    /// <param name="item">The item<see cref="StreetArtItem"/>.</param>
    /// <returns>The <see cref="GameObject"/>.</returns>
    private GameObject instantiateItem(StreetArtItem item)
    {
        const float GRID_SIZE = 72.0f;
        const float GRID_SCALE = 0.0625f;

        // extract datas
        int level = item.m_level;
        Vector3 pos = item.m_position;

        // create object 
        GameObject newObject = GameObject.Instantiate(m_itemPrefab);
        newObject.transform.parent = this.transform;
        newObject.name = pos.x.ToString() + "_" + pos.y.ToString() + "_" + pos.z.ToString() + "_" + level.ToString();
        float localx = (((int)(pos.x / 16)) - 8.0f) * GRID_SCALE;
        int ylevel = ((int)((pos.y-70) / GRID_SIZE));
        int localyCase = 4 + (ylevel * 5);
        float localy = ((localyCase-8)* -GRID_SCALE);
        newObject.transform.localPosition = new Vector3(localx, localy, 0);
        newObject.transform.localScale = new Vector3(1, 1, 1);
        item.m_instanced = newObject;
        return newObject;
    }
}
