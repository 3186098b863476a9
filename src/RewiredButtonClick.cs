/*
 * Turns the Rewired action named m_buttonEvent for player 0 into a click on the DoozyUI UIButton
 * on the same object. After each click, a coroutine blocks further clicks for half a second.
 * OnEnable clears that block, because deactivating the object stops its coroutines and would
 * otherwise leave m_clickDisabled stuck at true.
 */
using UnityEngine;
using Rewired;
using System.Collections;
using DoozyUI;

public class RewiredButtonClick : MonoBehaviour {   
    private Player					m_player;
    public string                   m_buttonEvent;
    private UIButton                m_uiButton;
    private bool                    m_clickDisabled;
    private Coroutine               disableButtonCoroutine;
    
    private void Start () {
        m_player = ReInput.players.GetPlayer(0);
        m_uiButton = GetComponent<UIButton>();
    }

    private void OnEnable() {
        if (disableButtonCoroutine != null) {
            StopCoroutine(disableButtonCoroutine);
            disableButtonCoroutine = null;
        }
        m_clickDisabled = false;
    }

    // Update is called once per frame
    private void Update () {
        if (m_uiButton != null && m_player.GetButtonDown(m_buttonEvent) 
            && UIManager.buttonClicksDisabled == false
            && m_clickDisabled == false ) {
            UIManager.SendButtonClick(m_uiButton.buttonName, false, false, null, null, null, null);
            // The null check keeps a single debounce running at a time; the coroutine clears the
            // field when it ends.
            if (disableButtonCoroutine == null) {
                disableButtonCoroutine = StartCoroutine(DiableButtonWithDelay());
            }
        }
    }

    private IEnumerator DiableButtonWithDelay() {
        m_clickDisabled = true;
        yield return new WaitForSeconds(0.5f);
        m_clickDisabled = false;
        disableButtonCoroutine = null;
    }
}
