// Replacement for the DoozyUI package: UIManager (elements by name, button clicks, notifications,
// back button, selection), only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DoozyUI
{
    /// <summary>
    /// Static entry point of the UI: shows and hides UIElements by name, sends button clicks to the
    /// listeners the scene wires to <see cref="OnButtonClick"/>, and opens notifications from
    /// their prefabs. No animations: showing and hiding are immediate.
    /// </summary>
    public static class UIManager
    {
        /// <summary>The button name of the back action, blocked while the back button is disabled.</summary>
        public const string BackButtonName = "Back";

        /// <summary>Raised with the button name of each click sent (the scene wires the game's UI_Button).</summary>
        public static event Action<string> OnButtonClick;

        /// <summary>While true, clicks are not sent (the scripts check it too).</summary>
        public static bool buttonClicksDisabled;

        private static bool s_backButtonDisabled;
        private static GameObject s_lastSelected;
        private static readonly List<UINotification> s_queue = new List<UINotification>();

        static UIManager()
        {
            PlayerLoop.OnReset += Reset;
        }

        public static bool backButtonDisabled { get { return s_backButtonDisabled; } }

        public static void DisableBackButton()
        {
            s_backButtonDisabled = true;
        }

        public static void EnableBackButton()
        {
            s_backButtonDisabled = false;
        }

        /// <summary>
        /// The last object selected in the EventSystem (kept when the selection is cleared).
        /// Setting it selects it.
        /// </summary>
        public static GameObject lastSelectedGameObject
        {
            get
            {
                EventSystem system = EventSystem.current;
                GameObject current = system != null ? system.currentSelectedGameObject : null;
                if (current != null)
                {
                    s_lastSelected = current;
                }
                return s_lastSelected != null ? s_lastSelected : null;
            }
            set
            {
                Select(value);
            }
        }

        // ---- elements ----------------------------------------------------------------------

        /// <summary>Shows every element of that name.</summary>
        public static void ShowUiElement(string elementName, bool instantAction = false)
        {
            List<UIElement> found = FindElements(elementName);
            if (found.Count == 0)
            {
                Debug.LogWarning("DoozyUI: no element " + elementName);
            }
            foreach (UIElement element in found)
            {
                element.Show(instantAction);
            }
        }

        /// <summary>Hides every element of that name.</summary>
        public static void HideUiElement(string elementName, bool instantAction = false)
        {
            List<UIElement> found = FindElements(elementName);
            if (found.Count == 0)
            {
                Debug.LogWarning("DoozyUI: no element " + elementName);
            }
            foreach (UIElement element in found)
            {
                element.Hide(instantAction);
            }
        }

        /// <summary>The names of the elements shown now, each once.</summary>
        public static List<string> GetVisibleUIElementElementNames()
        {
            List<string> names = new List<string>();
            foreach (UIElement element in UIElement.All)
            {
                if (element.isVisible && !names.Contains(element.elementName))
                {
                    names.Add(element.elementName);
                }
            }
            return names;
        }

        private static List<UIElement> FindElements(string elementName)
        {
            return UIElement.All.FindAll(e => e.elementName == elementName);
        }

        // ---- clicks ------------------------------------------------------------------------

        /// <summary>
        /// Sends a click: raises OnButtonClick with the name, then hides the hideElements and shows
        /// the showElements, and closes the notification the sender sits in. Nothing is sent while
        /// buttonClicksDisabled, nor a Back while the back button is disabled. instantAction,
        /// ignoreLocks and selectAfter are accepted for the callers, which pass false, false and
        /// null: there are no animations.
        /// </summary>
        public static void SendButtonClick(string buttonName, bool instantAction = false, bool ignoreLocks = false,
            UIButton sender = null, string[] showElements = null, string[] hideElements = null, GameObject selectAfter = null)
        {
            if (buttonClicksDisabled)
            {
                Debug.Log("DoozyUI: clicks disabled, " + buttonName + " not sent");
                return;
            }
            if (s_backButtonDisabled && buttonName == BackButtonName)
            {
                Debug.Log("DoozyUI: back button disabled");
                return;
            }
            Debug.Log("DoozyUI: click " + buttonName);
            OnButtonClick?.Invoke(buttonName);
            if (hideElements != null)
            {
                foreach (string name in hideElements)
                {
                    HideUiElement(name, instantAction);
                }
            }
            if (showElements != null)
            {
                foreach (string name in showElements)
                {
                    ShowUiElement(name, instantAction);
                }
            }
            if (sender != null)
            {
                UINotification notification = UINotification.Around(sender.transform);
                if (notification != null && !notification.IsHidden)
                {
                    notification.HideNotification(instantAction);
                }
            }
        }

        // ---- notifications -----------------------------------------------------------------

        /// <summary>A notification from its prefab, without texts.</summary>
        public static UINotification ShowNotification(GameObject notificationPrefab, float lifetime, bool addToNotificationQueue, Action hideCallback)
        {
            return Open(notificationPrefab, addToNotificationQueue, null, null, false, null, hideCallback);
        }

        /// <summary>A notification from its prefab with a title.</summary>
        public static UINotification ShowNotification(GameObject notificationPrefab, float lifetime, bool addToNotificationQueue, string title, Action hideCallback)
        {
            return Open(notificationPrefab, addToNotificationQueue, title, null, false, null, hideCallback);
        }

        /// <summary>A notification from its prefab with a title, a message and an icon.</summary>
        public static UINotification ShowNotification(GameObject notificationPrefab, float lifetime, bool addToNotificationQueue, string title, string message, Sprite icon, Action hideCallback)
        {
            return Open(notificationPrefab, addToNotificationQueue, title, message, true, icon, hideCallback);
        }

        /// <summary>
        /// Makes a copy of the prefab beside it (same parent), fills it, and shows it, or, when
        /// queued behind a notification already shown, keeps it hidden until that one closes. It
        /// stays until closed: the callers give a lifetime of 0 or -1, which closes nothing.
        /// </summary>
        private static UINotification Open(GameObject prefab, bool queue, string title, string message, bool setIcon, Sprite icon, Action hideCallback)
        {
            if (prefab == null)
            {
                Debug.LogError("DoozyUI: ShowNotification without a prefab");
                return null;
            }
            bool wait = queue && AnyShown();
            GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab, prefab.transform.parent);
            copy.name = prefab.name;
            copy.SetActive(false);
            UINotification notification = copy.GetComponent<UINotification>();
            if (notification == null)
            {
                Debug.LogWarning("DoozyUI: notification prefab " + prefab.name + " has no UINotification");
                notification = copy.AddComponent<UINotification>();
            }
            notification.Fill(title, message, setIcon, icon, hideCallback);
            if (wait)
            {
                s_queue.Add(notification);
            }
            else
            {
                notification.Open();
            }
            return notification;
        }

        private static bool AnyShown()
        {
            return UnityEngine.Object.FindObjectOfType<UINotification>() != null;
        }

        /// <summary>A notification closed: the first one waiting opens, if none is shown.</summary>
        internal static void NotificationClosed(UINotification notification)
        {
            s_queue.Remove(notification);
            s_queue.RemoveAll(n => n == null);
            if (s_queue.Count > 0 && !AnyShown())
            {
                UINotification next = s_queue[0];
                s_queue.RemoveAt(0);
                next.Open();
            }
        }

        /// <summary>Selects an object in the EventSystem (null clears the selection) and remembers it.</summary>
        internal static void Select(GameObject selection)
        {
            if (selection != null)
            {
                s_lastSelected = selection;
            }
            EventSystem system = EventSystem.current;
            if (system != null && !system.alreadySelecting)
            {
                system.SetSelectedGameObject(selection);
            }
        }

        private static void Reset()
        {
            OnButtonClick = null;
            buttonClicksDisabled = false;
            s_backButtonDisabled = false;
            s_lastSelected = null;
            s_queue.Clear();
        }
    }
}
