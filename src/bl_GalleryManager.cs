/*
 * Builds a scrollable gallery from m_Items and lets the player browse, unlock and open entries.
 * Awake instantiates one ItemPrefab per entry and caches its bl_GalleryItem; Update refreshes
 * them, scrolls with player 0's Horizontal axis, and sets the info text and zoom button from the
 * selection and m_credits. StartPreview opens an unlocked item or runs timedUnlock, which writes
 * OptionsManager keys. m_interactionEnabled gates scrolling and the zoom button during an unlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using Rewired;
using TMPro;
using I2.Loc;

public class bl_GalleryManager : MonoBehaviour
{
    public List<bl_UGFInfo> m_Items = new List<bl_UGFInfo>();
    [Header("FullWindow")]
    public GameObject FullWindowRoot;
    public Image m_FullIcon;
    public Text m_TextName;
    public Text m_FullInfoText;
    public Button FullButtonOption;
    [Header("References")]
    public GameObject ItemPrefab;
    public Transform GalleryPanel;
    public Camera m_uiCamera;
    [SerializeField] private ScrollRect ScrollList;
    public const string UGFName = "UGalleryManager";

    Player m_player;
    List<bl_GalleryItem> cacheGallery = new List<bl_GalleryItem>();
    public float m_horizontalOffset;
    /// <summary>
    /// Normalized scroll per second at full deflection; at 0.5 and 60 fps a held stick moves about
    /// 0.0083 per frame.
    /// </summary>
    public float m_scrollSpeed = 0.5f;
    public bl_GalleryItem m_selectedItem = null;
    public GameObject m_centerObject;
    public Sprite m_lockedSprite;
    public TextMeshProUGUI m_textCredits;
    public Button m_zoomButton;
    /// <summary>
    /// False until OnEnable and during timedUnlock; while false Update ignores scroll input and
    /// leaves the zoom button alone.
    /// </summary>
    bool m_interactionEnabled = false;
    public TextMeshProUGUI m_infoText;
    Localize m_infoTextlocalize;
    public int m_credits = 10;
    /// <summary>
    /// Awake runs before OnEnable, so cacheGallery is filled before startDelayed reads it.
    /// </summary>
    private void Awake()
    {
        gameObject.name = UGFName;
        m_player = ReInput.players.GetPlayer(0);
        InstanceItems();
        if (m_infoText)
        {
            m_infoTextlocalize = m_infoText.gameObject.GetComponent<Localize>();
        }
    }

    /// <summary>
    /// Delayed setup runs until it has once completed (disabling stops a running coroutine); every
    /// enabling refreshes the credit label and re-enables input.
    /// </summary>
    void OnEnable()
    {
        if (!m_firstTime)
        {
            StartCoroutine(startDelayed());

        }
        m_textCredits.text = m_credits.ToString();
        m_interactionEnabled = true;
    }

    void InstanceItems()
    {
        m_selectedItem = null;
        m_horizontalOffset = 0.5f;
        for (int i = 0; i < m_Items.Count; i++)
        {
            GameObject o = Instantiate(ItemPrefab) as GameObject;
            bl_GalleryItem csi = o.GetComponent<bl_GalleryItem>();
            csi.GetInfo(m_Items[i].m_ItemName, m_Items[i].m_ItemIcon);
            o.transform.SetParent(GalleryPanel, false);
            csi.m_currentCamera = m_uiCamera;
            // This name is what getItem matches and what timedUnlock uses as the unlock key, e.g.
            // "Gallery_Moon" for an entry named Moon.
            o.name = "Gallery_" + m_Items[i].m_ItemName;
            cacheGallery.Add(csi);
        }
        ScrollList.horizontalNormalizedPosition = m_horizontalOffset;
    }

    bool m_firstTime = false;
    /// <summary>
    /// After half a second the centre marker, scroll position and saved selection are reapplied; a
    /// frame later, items other than the selected one restart their animations and all are updated.
    /// </summary>
    IEnumerator startDelayed()
    {
        yield return new WaitForSeconds(0.5f);
        m_centerObject.SetActive(true);
        ScrollList.horizontalNormalizedPosition = m_horizontalOffset;
        if (m_selectedItem)
        {
            setSelectedItem(m_selectedItem);
        }

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < cacheGallery.Count; i++)
        {
            if (cacheGallery[i] != null)
            {
                if (cacheGallery[i] != m_selectedItem)
                {
                    cacheGallery[i].refreshAnimations();
                }
                cacheGallery[i].OnUpdate();
            }
        }
        m_firstTime = true;
    }

    /// <summary>
    /// Any other item still marked OnCenter is cleared and the given item is set, each getting
    /// CenterEvent and OnUpdate; the remaining items are left untouched.
    /// </summary>
    public void setSelectedItem(bl_GalleryItem item)
    {
        for (int i = 0; i < cacheGallery.Count; i++)
        {
            if (cacheGallery[i] != null && cacheGallery[i] != item && cacheGallery[i].OnCenter)
            {
                cacheGallery[i].OnCenter = false;
                cacheGallery[i].CenterEvent(false);
                cacheGallery[i].OnUpdate();
            }
            else if (cacheGallery[i] == item)
            {
                cacheGallery[i].OnCenter = true;
                cacheGallery[i].CenterEvent(true);
                cacheGallery[i].OnUpdate();
            }
        }
        m_selectedItem = item;
    }

    private void Update()
    {
        for (int i = 0; i < cacheGallery.Count; i++)
        {
            if (cacheGallery[i] != null)
            {
                cacheGallery[i].OnUpdate();
            }
        }
        updateText();
        if (m_interactionEnabled)
        {
            float tri = m_player.GetAxis("Horizontal");
            // Dead zone of 0.1 ignores small drift; the offset is clamped to 0..1, the
            // ScrollRect's normalized range.
            if (Mathf.Abs(tri) > 0.1f)
            {
                m_horizontalOffset += tri * Time.deltaTime * m_scrollSpeed;
                if (m_horizontalOffset > 1) m_horizontalOffset = 1;
                if (m_horizontalOffset < 0) m_horizontalOffset = 0;
                ScrollList.horizontalNormalizedPosition = m_horizontalOffset;
            }
        }

        // Left alone while an unlock runs, so its disabled zoom button cannot start a second one.
        if (m_zoomButton && m_interactionEnabled)
        {
            if (m_selectedItem)
            {
                // Offered when the item is unlocked or a credit remains; Select each frame keeps
                // focus on the button for controller input.
                if (m_selectedItem.m_unlocked || m_credits > 0)
                {
                    m_zoomButton.interactable = true;
                    m_zoomButton.Select();
                }
                else
                {
                    m_zoomButton.interactable = false;
                }
            }
            else
            {
                m_zoomButton.interactable = false;
            }
        }
    }

    /// <summary>
    /// Gallery_zoom for an unlocked item, Gallery_unlock when a credit remains, otherwise
    /// Gallery_info; with no selection the text is cleared directly.
    /// </summary>
    void updateText()
    {
        if (m_infoText == null) return;
        if (m_selectedItem)
        {
            if (m_selectedItem.m_unlocked)
            {
                m_infoTextlocalize.SetTerm("Gallery_zoom");
            }
            else
            {
                if(m_credits > 0)
                {
                    m_infoTextlocalize.SetTerm("Gallery_unlock");
                }
                else
                {
                    m_infoTextlocalize.SetTerm("Gallery_info");
                }              
            }
        }
        else
        {
            m_infoText.text = string.Empty;
        }
    }

    /// <summary>
    /// Only the item's m_unlocked flag picks opening or unlocking; nothing happens without a
    /// selection.
    /// </summary>
    public void StartPreview()
    {
        if (m_selectedItem)
        {
            if(m_selectedItem.m_unlocked)
            {
                m_selectedItem.OpenFullWindow();
            }
            else
            {
                StartCoroutine(timedUnlock());
            }
        }
    }

    IEnumerator timedUnlock()
    {
        // Input, back button and zoom button are blocked first and restored only after the full
        // window opens.
        m_interactionEnabled = false;
        UIManager.DisableBackButton();

        m_zoomButton.interactable = false;
        if (m_credits > 0)
        {
            // Stores the reduced count but leaves m_credits as is; changeCredits updates the field
            // and label. With 0 credits nothing is stored.
            Singleton<OptionsManager>.Instance.SetKey("Gallery_Credits", (m_credits - 1));
        }

        m_selectedItem.playParticle();
        Flashback1992Game.Instance.playSoundId(18);
        yield return new WaitForSeconds(0.1f);
        Singleton<OptionsManager>.Instance.SetKey(m_selectedItem.name, true);

        yield return new WaitForSeconds(0.5f);
        m_selectedItem.OpenFullWindow();
        m_zoomButton.interactable = true;
        m_zoomButton.Select();
        yield return new WaitForEndOfFrame();
        UIManager.EnableBackButton();
        m_interactionEnabled = true;

    }

    /// <summary>
    /// Keeps m_credits and m_textCredits in step; Update and updateText use the new value next
    /// frame.
    /// </summary>
    public void changeCredits(int newValue)
    {
        m_credits = newValue;
        m_textCredits.text = m_credits.ToString();
    }

    /// <summary>
    /// Icon and name are set both ways, so closing with defaults clears them; showing swaps gallery
    /// and settings menu for the preview, hiding swaps back, and the back button is re-enabled
    /// either way.
    /// </summary>
    public void FullWindow(bool show, string mName = "", Sprite ico = null)
    {
        m_FullIcon.sprite = ico;
        m_TextName.text = mName;
        if (show)
        {
            UIManager.ShowUiElement("Options_GalleryPreview");
            UIManager.HideUiElement("Options_Gallery");
            UIManager.HideUiElement("SettingsMenu");
        }
        else
        {
            UIManager.HideUiElement("Options_GalleryPreview");
            UIManager.ShowUiElement("Options_Gallery");
            UIManager.ShowUiElement("SettingsMenu");
        }
        UIManager.EnableBackButton();
    }

    public void ClosetFullWindow()
    {
        FullWindow(false, string.Empty, null);
    }


    /// <summary>
    /// Matches object names, so callers pass the prefixed form, e.g. "Gallery_Moon"; returns null
    /// if none match.
    /// </summary>
    public bl_GalleryItem getItem(string name)
    {
        for (int i = 0; i < cacheGallery.Count; i++)
        {
            if (name == cacheGallery[i].name)
            {
                return cacheGallery[i];
            }
        }
        return null;
    }
}

[System.Serializable]
public class bl_UGFInfo
{
    public Sprite m_ItemIcon;
    public string m_ItemName = string.Empty;

}
