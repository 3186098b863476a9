/*
 * Each frame, shows the picture or object that matches player 0's last active Rewired joystick.
 * The joystick's hardware type GUID is looked up in m_guid, and the index found selects the entry
 * at the same index in m_imageList and m_objectList. The other entries and the default object are
 * hidden. A joystick with no match brings back the default object and hides m_objectList. When the
 * last active controller is not a joystick, nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class JoystickImageSelect : MonoBehaviour
{
    public Image[] m_imageList;
    /// <summary>
    /// Parsed into GUIDs on every lookup. A match index is used directly on both lists, so each
    /// non-empty list needs at least as many entries as this array.
    /// </summary>
    public string[] m_guid;
    private Player m_player;
    Image m_selectedImage;
    public GameObject m_defaultObject;
    public GameObject[] m_objectList;
    GameObject m_selectObject;
    

    // Start is called before the first frame update
    void Start()
    {
        m_player = ReInput.players.GetPlayer(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_player != null)
        {
            Controller controller = m_player.controllers.GetLastActiveController();

            if (controller != null && controller.type == ControllerType.Joystick)
            {
                int pos = findController(controller as Joystick);
                if (pos >= 0)
                {
                    if(m_defaultObject)
                    {
                        m_defaultObject.SetActive(false);
                    }
                    if (m_imageList.Length > 0)
                    {
                        m_selectedImage = m_imageList[pos];
                        for(int i =0; i < m_imageList.Length; i++)
                        {
                            // Entries that hold the same Image as the selected one are also
                            // skipped, so an image shared by several GUIDs is not hidden and shown
                            // again in the same frame.
                            if(i != pos && m_imageList[i]!= m_selectedImage)
                            {
                                m_imageList[i].gameObject.SetActive(false);
                            }
                        }

                        if (m_selectedImage != null)
                        {
                            m_selectedImage.gameObject.SetActive(true);
                        }
                    }
                    if (m_objectList.Length > 0)
                    {
                        m_selectObject = m_objectList[pos];
                        for (int i = 0; i < m_objectList.Length; i++)
                        {
                            if (i != pos && m_objectList[i] != m_selectObject)
                            {
                                m_objectList[i].SetActive(false);
                            }
                        }

                        if (m_selectObject != null)
                        {
                            m_selectObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    // This branch does nothing unless a default object is assigned, and it leaves
                    // m_imageList as it was.
                    if(m_defaultObject)
                    {
                        if(m_objectList.Length > 0)
                        {
                            for (int i = 0; i < m_objectList.Length; i++)
                            {
                                m_objectList[i].SetActive(false);
                            }
                        }
                        m_defaultObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns -1 when the cast gave null or no GUID matches. With duplicate GUIDs the first index
    /// wins. For example, a match on the second entry returns 1.
    /// </summary>
    int findController(Joystick joystick)
    {
        if (joystick == null)
        {
            return -1;
        }

        for(int i=0; i < m_guid.Length; i++)
        {
            if(joystick.hardwareTypeGuid == new System.Guid(m_guid[i]))
            {
                return i;
            }
        }
        return -1;
    }
}
