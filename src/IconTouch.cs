/*
 * Makes an inventory icon tappable. Start registers a one-finger tap gesture bound to this object
 * with the FingersScript singleton and loads the icon sprite from the game. Each completed tap
 * calls m_touchedCallback with m_action and m_itemId. OnDestroy unregisters the gesture.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconTouch : MonoBehaviour
{
    public delegate void touchCallback(string name, int itemId);
    DigitalRubyShared.TapGestureRecognizer m_tapGesture;
    public string m_action;
    public int m_iconId = -1;
    public int m_itemId;

    public touchCallback m_touchedCallback;

    void Start()
    {
        m_tapGesture = new DigitalRubyShared.TapGestureRecognizer();
        m_tapGesture.StateUpdated += Tap_StateUpdated;
        m_tapGesture.MaximumNumberOfTouchesToTrack = 1;
        m_tapGesture.MinimumNumberOfTouchesToTrack = 1;
        m_tapGesture.PlatformSpecificView = gameObject;
        DigitalRubyShared.FingersScript.Instance.AddGesture(m_tapGesture);
        // Lets this tap run alongside any other gesture instead of blocking them.
        m_tapGesture.AllowSimultaneousExecutionWithAllGestures();
        // A tapped icon selects its inventory item in the engine.
        m_touchedCallback += (action, itemId) => Singleton<Flashback1992Game>.Instance.touchSelectInventoryItem(itemId);

        GetIconFromGame(m_iconId);
    }

    private void OnDestroy()
    {
        // Without this, the global gesture script would keep holding a gesture tied to the
        // destroyed object.
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(m_tapGesture);
    }

    private void Tap_StateUpdated(DigitalRubyShared.GestureRecognizer gesture)
    {
        // Only the Ended state fires, so each tap triggers once.
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            Debug.Log("ICON TAPPED " + m_action);
            if (m_touchedCallback != null)
            {
                m_touchedCallback(m_action, m_itemId);
            }
        }
    }


    void GetIconFromGame(int iconId)
    {
        // The default of -1 leaves the prefab's sprite untouched. The check reads the field, which
        // Start also passes in.
        if(m_iconId < 0)
        {
            return;
        }

        Texture2D myTexture = Singleton<Flashback1992Game>.Instance.getIconBuffer(iconId);
        if (myTexture != null)
        {
            if (GetComponent<Image>())
            {
                // The sprite covers the whole texture with a centred pivot, and a new one is
                // created on every call.
                Sprite newSprite = Sprite.Create(myTexture, new Rect(0.0f, 0.0f, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));
                GetComponent<Image>().sprite = newSprite;
            }
        }
    }
}
