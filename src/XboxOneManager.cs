#if UNITY_XBOXONE || (UNITY_GAMECORE && !UNITY_SCARLETT)
using System;
using UnityEngine;
using TMPro;
using DG.Tweening;
using Rewired;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;
using UnityEngine.UI;

public class XboxOneManager : Singleton<XboxOneManager>
{
    public bool m_isFullyInitialized = false;
    bool m_managerStarted = false;

    public Texture2D currentUserPic { get; private set; }
    public static Guid m_gameSessionGUID = System.Guid.NewGuid();
    public bool m_isConstrained = false;
    public bool m_isSuspended = false;
    bool m_firstTime = true;
    public int m_suspensionFrameDelays = -1;

    public TextMeshProUGUI  m_gametagText;
    public RawImage         m_gamerpicImage;
    public GameObject       m_panelController;

    Player                  player;

    public bool PollForSwitchProfile()
    {
        return false;
    }
}
#endif // XBOXONE
