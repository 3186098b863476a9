/*
 * Shows tutorial notifications when the player is inside a tutorial's trigger box on its level,
 * but only in classic touch input mode while the game is in play state. Start copies each
 * TutorialItem into a LiveTutorial, whose active flag and remaining repeats change at runtime;
 * restart resets them from the list. A shown tutorial with repeats left is locked until the player
 * leaves its exit box, so it can't retrigger while the player stays inside. A count of open
 * notifications keeps the game's m_lockForNotification set until every notification is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine.Events;

public class TutorialManager : Singleton<TutorialManager> {

	public TutorialList m_tutorial;
	public bool m_active;
	/// <summary>
	/// Seconds of play state after a restart before any tutorial can trigger.
	/// </summary>
	public float m_timeBeforStart = 5f;

	public Flashback1992Game m_game;
    public GameObject m_tutorialUI;

    UINotification m_tutorialNotification;
	List<LiveTutorial> m_liveItems = new List<LiveTutorial>();
	/// <summary>
	/// Tutorials waiting for the player to leave their exit box. The list is rebuilt by restart,
	/// which Start calls before the first Update.
	/// </summary>
	List<LiveTutorial> m_lockedItems;

    int m_currentLevel;

    bool m_started;
    float m_startTimer;

    /// <summary>
    /// Number of notifications shown and not yet hidden.
    /// </summary>
    int m_notificationLocker;

	// Use this for initialization
	void Start () {
		
		m_game = GameObject.FindObjectOfType<Flashback1992Game>();

        for (int i = 0; i < m_tutorial.m_tutorialList.Count; i++)
        {
            LiveTutorial lt = new LiveTutorial();
            lt.m_item = m_tutorial.m_tutorialList[i];
            lt.m_active = m_tutorial.m_tutorialList[i].m_active;
            lt.m_repeatCount = m_tutorial.m_tutorialList[i].m_repeatCount;
            // The index into m_tutorialList, so restart and delayedDisplayTutorial can fetch the
            // source item.
            lt.m_id = i;
            m_liveItems.Add(lt);
        }

		this.restart();
	}
	
	/// <summary>
	/// Needs m_game and m_liveItems from Start. Stops pending delayed displays, restores each live
	/// item from its TutorialItem, clears the locks and the count, and releases the game lock.
	/// </summary>
	public void restart()
	{
        m_started = false;
        StopAllCoroutines();
        m_startTimer = m_timeBeforStart;
        for (int i = 0; i < m_liveItems.Count; i++)
        {
            TutorialItem item = m_tutorial.m_tutorialList[m_liveItems[i].m_id];
            m_liveItems[i].m_active = item.m_active;
            m_liveItems[i].m_repeatCount = item.m_repeatCount;
        }

		m_lockedItems = new List<LiveTutorial>();

        m_notificationLocker = 0;
        m_game.m_lockForNotification = false;
    }

	// Update is called once per frame
	void Update () 
	{
		if (m_active && Singleton<Flashback1992Game>.Instance.m_classicTouchInput)
		{
			Flashback1992Game.GameState state = m_game.PM_GetGameState();
			if (state == Flashback1992Game.GameState.kStateGame)
			{
                // While notifications are open, the game lock is set again on every play frame.
                // Outside play state it is released but the count is kept, so returning to play
                // locks again.
                if (m_notificationLocker > 0)
                {
                    m_game.m_lockForNotification = true;
                }

                if (!m_started)
                {
                    m_startTimer -= Time.deltaTime;
                    if (m_startTimer <= 0f)
                        m_started = true;
                }
                else
                {
                    m_currentLevel = m_game.getCurrentGameLevel();
                    Vector3 currentPLayerLocation = m_game.getPlayerLocation();

                    // At most one tutorial starts per frame: the first valid one in list order.
                    for (int i = 0; i < m_liveItems.Count; i++)
                    {
                        if (isConditionValid(m_liveItems[i], currentPLayerLocation))
                        {
                            ActivateTutorial(m_liveItems[i]);
                            break;
                        }
                    }

                    // Locked tutorials become eligible again once the player is outside their exit
                    // box.
                    m_lockedItems.RemoveAll((i) => { return checkForUnlock(i, currentPLayerLocation); });
                }
			}
            else
            {
                if (m_notificationLocker > 0)
                {
                    m_game.m_lockForNotification = false;
                }
            }
		}
	}

    /// <summary>
    /// Needs an active item on the current level and an exact z match. x and y must be within
    /// ±m_rangeEnter, bounds included: position (100,50) with range (10,5) accepts x from 90 to 110
    /// and y from 45 to 55. A required inventory item must be held, and locked items never qualify.
    /// </summary>
    bool isConditionValid(LiveTutorial liveItem, Vector3 currentPLayerLocation)
    {
        bool result = false;

        TutorialItem item = liveItem.m_item;
        if (liveItem.m_active)
        {
            if (m_currentLevel == item.m_level && currentPLayerLocation.z == item.m_position.z && currentPLayerLocation.x >= item.m_position.x - item.m_rangeEnter.x && currentPLayerLocation.x <= item.m_position.x + item.m_rangeEnter.x && currentPLayerLocation.y >= item.m_position.y - item.m_rangeEnter.y && currentPLayerLocation.y <= item.m_position.y + item.m_rangeEnter.y)
            {
                if (string.IsNullOrEmpty(item.m_itemInventory) || (!string.IsNullOrEmpty(item.m_itemInventory) && m_game.hasItemInInventory(item.m_itemInventory)))
                {
                    if (!m_lockedItems.Contains(liveItem))
                    {
                        result = true;
                    }
                }
            }
        }

        return result;
    }
    
    

	/// <summary>
	/// m_repeatCount counts showings left. A count of 2 becomes 1 and the tutorial is locked; 1
	/// becomes 0 and it is deactivated; 0 stays 0 and it is deactivated. A negative count is never
	/// decremented and never reaches 0, so it keeps repeating, held back only by the lock.
	/// </summary>
	void ActivateTutorial(LiveTutorial liveItem)
	{
		StartCoroutine(delayedDisplayTutorial(liveItem));

		if (liveItem.m_repeatCount > 0)
		{
			liveItem.m_repeatCount--;
		}

		if (liveItem.m_repeatCount == 0)
		{
			liveItem.m_active = false;
		}
		else
		{
			if (!m_lockedItems.Contains(liveItem))
			{
				m_lockedItems.Add(liveItem);
			}
		}
			

	}

	

	IEnumerator delayedDisplayTutorial(LiveTutorial liveItem)
	{
        TutorialItem item = m_tutorial.m_tutorialList[liveItem.m_id];
        // Waits the item's display delay; if play state has been left, it waits once more until
        // the end of the frame.
        yield return new WaitForSeconds(item.m_displayDelay);
		Flashback1992Game.GameState state = m_game.PM_GetGameState();
		if (state != Flashback1992Game.GameState.kStateGame)
		{
			// try again at the next frame
			yield return new WaitForEndOfFrame();
			state = m_game.PM_GetGameState();
		}

		m_game.m_lockForNotification = true;
		// Raised before the notification is shown; the hideNotification callback lowers it again.
		m_notificationLocker++;

        UIManager.ShowNotification(m_tutorialUI, -1f, true, liveItem.m_item.m_label, liveItem.m_item.m_text, liveItem.m_item.m_image, hideNotification);

        // A chained next tutorial is forced active and started at once, with its own delayed
        // display and repeat bookkeeping, so a whole chain is queued from one trigger.
        if (liveItem.m_item.m_next != null)
        {
            LiveTutorial next = m_liveItems.Find((li) => { return li.m_item == liveItem.m_item.m_next; });
            if (next != null)
            {
                next.m_active = true;
                ActivateTutorial(next);
                Debug.Log("Activation next tutorial " + next.m_item.m_label);
            }
        }
	}

    void hideNotification()
    {
        Debug.Log("Notification hidden");
        m_notificationLocker--;
    

        // Clamped at zero; the game lock is released only when no notification is left open.
        if (m_notificationLocker <= 0)
        {
            m_notificationLocker = 0;
            m_game.m_lockForNotification = false;
        }
    }

    /// <summary>
    /// The exit test uses m_rangeExit with mixed bounds: unlock when z differs, x &lt; pos−range, x
    /// ≥ pos+range, y ≤ pos−range or y ≥ pos+range. With x position 100 and exit range 20, x = 80
    /// stays locked and x = 120 unlocks.
    /// </summary>
    bool checkForUnlock(LiveTutorial liveItem, Vector3 currentPLayerLocation)
    {
        bool result = false;

        TutorialItem item = liveItem.m_item;

        if (currentPLayerLocation.z != item.m_position.z || currentPLayerLocation.x < item.m_position.x - item.m_rangeExit.x || currentPLayerLocation.x >= item.m_position.x + item.m_rangeExit.x || currentPLayerLocation.y <= item.m_position.y - item.m_rangeExit.y || currentPLayerLocation.y >= item.m_position.y + item.m_rangeExit.y)
        {
            result = true;
            Debug.Log("Removing " + item.m_label);
        }
        return result;
    }

	
}
