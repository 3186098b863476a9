// Replacement for the DoozyUI package: UINotification, the component of a notification prefab
// (title, message, icon, buttons), only the members the game's scripts call.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace DoozyUI
{
    /// <summary>
    /// The root component of a notification prefab. UIManager.ShowNotification makes a copy, writes
    /// the title and message into the objects named here (their TextMeshProUGUI or Text, or their
    /// Localize as its term, so a term is translated and a ready text shows as it is) and the icon
    /// into the Image. Any UIButton inside sends its click and then closes the notification.
    /// </summary>
    public class UINotification : MonoBehaviour
    {
        /// <summary>The object holding the title text.</summary>
        public GameObject m_title;

        /// <summary>The object holding the message text.</summary>
        public GameObject m_message;

        /// <summary>The image showing the icon (switched off when the icon given is null).</summary>
        public Image m_icon;

        [NonSerialized] private Action m_hideCallback;
        [NonSerialized] private bool m_hidden;

        internal bool IsHidden { get { return m_hidden; } }

        /// <summary>
        /// Closes the notification: it goes away at once (destroyed at the end of the frame), then
        /// the hide callback given to ShowNotification runs. A second call does nothing.
        /// </summary>
        public void HideNotification(bool instantAction = false)
        {
            if (m_hidden)
            {
                return;
            }
            m_hidden = true;
            gameObject.SetActive(false);
            Destroy(gameObject);
            Debug.Log("DoozyUI: notification " + name + " hidden");
            Action callback = m_hideCallback;
            m_hideCallback = null;
            if (callback != null)
            {
                callback();
            }
            UIManager.NotificationClosed(this);
        }

        internal void Fill(string title, string message, bool setIcon, Sprite icon, Action hideCallback)
        {
            m_hideCallback = hideCallback;
            if (title != null)
            {
                WriteText(m_title, title);
            }
            if (message != null)
            {
                WriteText(m_message, message);
            }
            if (setIcon && m_icon != null)
            {
                m_icon.sprite = icon;
                m_icon.enabled = icon != null;
            }
        }

        internal void Open()
        {
            gameObject.SetActive(true);
            Debug.Log("DoozyUI: notification " + name + " shown");
        }

        /// <summary>The notification a transform sits in, or null.</summary>
        internal static UINotification Around(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                UINotification notification = t.GetComponent<UINotification>();
                if (notification != null)
                {
                    return notification;
                }
            }
            return null;
        }

        private static void WriteText(GameObject target, string text)
        {
            if (target == null)
            {
                return;
            }
            Localize localize = target.GetComponent<Localize>();
            if (localize != null)
            {
                localize.SetTerm(text);
                return;
            }
            TextMeshProUGUI tmp = target.GetComponent<TextMeshProUGUI>();
            if (tmp != null)
            {
                tmp.text = text;
                return;
            }
            Text plain = target.GetComponent<Text>();
            if (plain != null)
            {
                plain.text = text;
            }
        }
    }
}
