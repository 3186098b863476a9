/*
 * Runs touch-control tutorial hints during play. A new game or a continue resets every item's
 * counters, then waits until the game state reaches kStateGame and m_timeBeforStart seconds pass
 * before Update starts picking hints. Update shows at most one TouchTutorialItem at a time. It
 * picks the first item in list order that is not validated, has waited long enough since its last
 * display, is not excluded by the previously shown item, and whose condition the CollisionGrid
 * reports. A shown hint ends either through a scheduled hide that animationHasLooped carries out,
 * or through a forced hide when play stops.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using I2.Loc;

public class TouchTutorialManager : MonoBehaviour {
    public List<TouchTutorialItem>  m_touchItems;
    private Flashback1992Game        m_game;

    private TouchTutorialItem        m_currentTouchItem;
    private TouchTutorialItem        m_lastTouchItem;
    public CollisionGrid             m_touchManager;

    private float                   m_lastTutorialTime;
    public float                    m_timeBeforStart = 5f;
    public float                    m_minTimeBetweenTutorials = 5f;

    private bool                    m_started;

    // Use this for initialization
    private void Start () {
        m_game = Singleton<Flashback1992Game>.Instance ;
        // Hints stay off, with m_started false, until one of these callbacks runs the reset
        // coroutine.
        m_game.m_newGameStartedCallback += new Flashback1992Game.NewGameStartedDelegate(resetGame);
        m_game.m_gameContinuedCallback += new Flashback1992Game.GameContinuedDelegate(resetGameAfterContinue);
    }

    public void resetGame() {
        StartCoroutine(resetAndWaitforStartGame());
    }

    /// <summary>
    /// The level number is not read; a continue uses the same reset as a new game.
    /// </summary>
    public void resetGameAfterContinue(int level) {
        StartCoroutine(resetAndWaitforStartGame());
    }

    /// <summary>
    /// Hides the item that was scheduled to hide and frees the slot for the next hint.
    /// m_lastTouchItem is the same item, since Update sets both fields together; the go argument is
    /// not read.
    /// </summary>
    public void animationHasLooped(GameObject go) {
        if (m_currentTouchItem != null) {
            if (m_currentTouchItem.m_scheduleForHide) {
                m_lastTouchItem.hide();
                m_currentTouchItem = null;
            }
        }
    }
   
    private IEnumerator resetAndWaitforStartGame() {
        // This is cleared first so Update stops choosing hints during the wait; a second call
        // while one is waiting starts another coroutine alongside it.
        m_started = false;
        resetTutorials();

        while (m_game.m_state != Flashback1992Game.GameState.kStateGame) {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(m_timeBeforStart);
        m_started = true;
    }

    // Update is called once per frame
    private void Update () {
        
        if (m_started == true) {
            if (m_game.m_classicTouchInput == false 
                && m_game.m_tutorialIsEnabled == true) {
                if (m_game.m_state == Flashback1992Game.GameState.kStateGame) {
                    if (m_currentTouchItem == null) {
                        // This is a global gap between hints. With the default 5 s, a hint shown
                        // at t=20 blocks any new one until the time passes 25, on top of each
                        // item's own m_timeBetweenDisplay.
                        if (m_lastTutorialTime + m_minTimeBetweenTutorials < Time.realtimeSinceStartup) {
                            // List order is the priority; the break makes the first eligible item
                            // win.
                            foreach (TouchTutorialItem item in m_touchItems) {
                                if (item.isValidated() == false 
                                    && item.timeWaitElapsed() == true 
                                    && item.InPreviousList(m_lastTouchItem) == false
                                    && m_touchManager.checkTutorialCondition( item.m_tutorialTouchCondition)
                                    ) {
                                    
                                    item.show(true);
                                    m_currentTouchItem = item;  
                                    m_lastTouchItem = m_currentTouchItem;
                                    m_lastTutorialTime = Time.realtimeSinceStartup;
                                    break;
                                }
                            }
                        }
                    } else {
                        // After m_displayTimeMax seconds, show(false) only schedules the hide. The
                        // item stays visible and m_currentTouchItem stays set until
                        // animationHasLooped clears them.
                        if (m_currentTouchItem.m_scheduleForHide == false && m_currentTouchItem.timeElapsed() == true) {
                            m_currentTouchItem.show(false);
                        }
                    }
                } else {
                    // Leaving the game state forces the hint off immediately instead of waiting
                    // for an animation loop.
                    if (m_currentTouchItem != null) {
                        m_currentTouchItem.show(false, true);
                        m_currentTouchItem = null;
                    }    
                }
            }       
        }
    }
    
    /// <summary>
    /// Every item with this condition gets one more validation. If it is the current hint, it is
    /// also scheduled to hide.
    /// </summary>
    public void validateAction(TouchTutorialCondition action) {
        foreach (TouchTutorialItem item in m_touchItems) {
            if (item.m_tutorialTouchCondition == action) {
                item.validate(true);
                if (m_currentTouchItem == item) {
                    m_lastTouchItem.show(false);
                }
            }
        }
    }

    private void resetTutorials() {
        foreach (TouchTutorialItem item in m_touchItems) {
            item.reset();
        }
    }
}

/// <summary>
/// Holds one hint's object, its timing and its validation counter; the Serializable attribute lets
/// the list on the manager be set in the Inspector.
/// </summary>
[Serializable]
public class TouchTutorialItem {
    public string                   m_name;
    public float                    m_displayTimeMax = 5f;
    public float                    m_timeBetweenDisplay = 30f;
    public GameObject               m_tutorialObject;
    public TouchTutorialCondition   m_tutorialTouchCondition;
    /// <summary>
    /// Number of validations needed before the hint stops appearing; with 3, the third matching
    /// action marks the item validated.
    /// </summary>
    public int                      m_validateCountMax = 3;
    public int                      m_validateCount;
    public string                   m_infoString;
    public string                   m_skipIfPrevious;
    public bool                     m_validated;
    private float                   m_startDisplayedTime;
    private float                   m_stopDisplayedTime;
    public bool                     m_scheduleForHide;
    private Localize                m_localize;

    public void reset() {
        // Setting the stop time to minus the wait makes timeWaitElapsed true right away: with the
        // 30 s default, -30 + 30 = 0, which is below the current time.
        m_stopDisplayedTime = -m_timeBetweenDisplay;
        validate(false);
        // This is looked up on each reset; without a Localize child, the text term is never
        // updated.
        m_localize = m_tutorialObject.GetComponentInChildren<Localize>();
    }

    public void validate(bool b) {
        if (b) {
            m_validateCount++;
        } else {
            m_validateCount = 0;
        }
        m_validated = m_validateCount >= m_validateCountMax;
    }

    public bool isValidated() {
        return m_validated;
    }

    public void hide() {
        if (m_scheduleForHide) {
            m_tutorialObject.SetActive(false);
            m_scheduleForHide = false;
        }
    }

    /// <summary>
    /// show(true) records the start time. show(false) records the stop time, which restarts the
    /// item's m_timeBetweenDisplay wait. Without force, it only sets m_scheduleForHide and leaves
    /// the object visible.
    /// </summary>
    public void show(bool enable, bool force = false) {
        if (enable) {
            m_startDisplayedTime = Time.realtimeSinceStartup;
            m_tutorialObject.SetActive(true);
            if (m_localize && !string.IsNullOrEmpty(m_infoString)) {
                m_localize.SetTerm(m_infoString);
            }
        } else {
            if (force == true) {
                m_tutorialObject.SetActive(false);
                m_scheduleForHide = false;
            } else {
                m_scheduleForHide = true;
            }
            m_stopDisplayedTime = Time.realtimeSinceStartup;
        }
    }

    public bool InPreviousList(TouchTutorialItem previous) {
        if (previous == null)
            return false;
        // An item whose m_skipIfPrevious equals the name of the last shown item is not picked
        // next.
        if (previous.m_name == m_skipIfPrevious) {
            return true;
        }
        return false;
    }

    public bool timeElapsed() {
        // The comparison is strict: with the 5 s default, a hint shown at t=10 expires once the
        // time passes 15.
        if (m_startDisplayedTime + m_displayTimeMax < Time.realtimeSinceStartup) {
            return true;
        }
        return false;
    }

    public bool timeWaitElapsed() {
        if (m_stopDisplayedTime + m_timeBetweenDisplay < Time.realtimeSinceStartup) {
            return true;
        }
        return false;
    }
}
