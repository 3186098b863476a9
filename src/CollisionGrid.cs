using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modern touch control, on the touch-grid object. It shows the room's 16 x 7 collision cells and
/// turns touches into engine keys:
/// - a touch begun left of m_actionZoneStart (a share of the screen width) is the stick. Its
///   horizontal drag from where it began, counted in extents of m_maxExtentPercent of the screen
///   width, walks past m_walkThreshold (m_walkThresholdIfReversed against the player's facing)
///   and runs past m_runThreshold. Flicked up or down faster than SwipeSpeed extents a second, it
///   holds up or down (jump, climb, crouch) until it is lifted.
/// - a touch begun right of it is the action touch: held m_actionDelay seconds, it holds action
///   until lifted (m_forcedAction); lifted sooner, it is a tap and gives action for m_pulseTime.
///   Flicked instead, it draws or holsters the gun (up), uses the item (down) or opens and closes
///   the inventory (sideways), without action.
/// </summary>
public class CollisionGrid : MonoBehaviour
{
    public static CollisionGrid Instance;

    public const int kColumns = 16;
    public const int kRows = 7;

    public float m_maxExtentPercent = 0.1f;
    public float m_walkThreshold = 0.3f;
    public float m_walkThresholdIfReversed = 0.5f;
    public float m_runThreshold = 0.9f;
    public float SwipeSpeed = 8f;
    public float m_actionZoneStart = 0.5f;
    public float m_actionDelay = 0.1f;
    public float m_pulseTime = 0.1f;
    public bool m_forcedAction = false;

    public TouchTutorialManager m_tutorialManager;
    public GameObject m_cellPrefab;
    public Vector2 m_cellSize = new Vector2(16f, 32f);
    public int m_historySize = 64;

    class TrackedTouch
    {
        public int m_fingerId;
        public Vector2 m_origin;
        public Vector2 m_last;
        public float m_start;
        public bool m_action;
        // Direction of the flick once one happened (+1 up, -1 down, +2 sideways), else 0.
        public int m_flick;
        public bool m_flickUsed;
        public bool m_seen;
    }

    List<TrackedTouch> m_touches = new List<TrackedTouch>();
    int m_touchFrame = -1;
    bool[] m_keys = new bool[9];
    float[] m_pulseEnd = new float[9];
    float m_tapEnd;
    bool m_wasWalking;
    bool m_wasAction;

    GameObject[] m_cells;
    byte[] m_collision;

    List<int> m_history = new List<int>();
    int m_lastState = -1;
    int m_previousState = -1;
    bool m_gunIsOut;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        readTouches();
    }

    /// <summary>
    /// Shows the cells of the room's 112 collision bytes (row by row, 16 a row) that are solid.
    /// </summary>
    public void RefreshDisplay(byte[] data)
    {
        if (data == null || data.Length < kColumns * kRows)
        {
            return;
        }
        if (m_cells == null)
        {
            m_cells = new GameObject[kColumns * kRows];
            for (int i = 0; i < m_cells.Length; i++)
            {
                GameObject cell = m_cellPrefab ? Instantiate(m_cellPrefab) : new GameObject();
                if (!m_cellPrefab)
                {
                    cell.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0.25f);
                }
                cell.name = "Cell_" + (i % kColumns) + "_" + (i / kColumns);
                cell.transform.SetParent(transform, false);
                cell.transform.localPosition = new Vector3((i % kColumns - 7.5f) * m_cellSize.x, (3f - i / kColumns) * m_cellSize.y, 0f);
                m_cells[i] = cell;
            }
        }
        for (int i = 0; i < m_cells.Length; i++)
        {
            if (m_collision == null || m_collision[i] != data[i])
            {
                m_cells[i].SetActive(data[i] != 0);
            }
        }
        m_collision = (byte[])data.Clone();
    }

    /// <summary>
    /// Follows the fingers, once a frame: a new finger starts a touch where it lands, a lifted one
    /// ends it.
    /// </summary>
    void readTouches()
    {
        if (m_touchFrame == Time.frameCount)
        {
            return;
        }
        m_touchFrame = Time.frameCount;
        float extent = Mathf.Max(1f, m_maxExtentPercent * Screen.width);

        foreach (TrackedTouch t in m_touches)
        {
            t.m_seen = false;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                continue;
            }
            TrackedTouch t = m_touches.Find((tt) => { return tt.m_fingerId == touch.fingerId; });
            if (t == null)
            {
                t = new TrackedTouch();
                t.m_fingerId = touch.fingerId;
                t.m_origin = touch.position;
                t.m_last = touch.position;
                t.m_start = Time.time;
                t.m_action = touch.position.x >= Screen.width * m_actionZoneStart;
                m_touches.Add(t);
            }
            else if (t.m_flick == 0 && Time.deltaTime > 0f)
            {
                Vector2 step = touch.position - t.m_last;
                Vector2 drag = touch.position - t.m_origin;
                if (step.magnitude / extent / Time.deltaTime >= SwipeSpeed && drag.magnitude >= m_walkThreshold * extent)
                {
                    if (Mathf.Abs(step.y) >= Mathf.Abs(step.x))
                    {
                        t.m_flick = step.y > 0f ? 1 : -1;
                    }
                    else if (t.m_action)
                    {
                        t.m_flick = 2;
                    }
                }
            }
            t.m_last = touch.position;
            t.m_seen = true;
        }
        foreach (TrackedTouch t in m_touches)
        {
            if (!t.m_seen && t.m_action && t.m_flick == 0 && !isHeld(t))
            {
                m_tapEnd = Time.time + m_pulseTime;
            }
        }
        m_touches.RemoveAll((t) => { return !t.m_seen; });

        m_forcedAction = Time.time < m_tapEnd;
        foreach (TrackedTouch t in m_touches)
        {
            if (t.m_action && t.m_flick == 0 && isHeld(t))
            {
                m_forcedAction = true;
            }
        }
    }

    bool isHeld(TrackedTouch t)
    {
        return Time.time - t.m_start >= m_actionDelay;
    }

    /// <summary>
    /// Turns the touches into the held engine keys and reports each action done to the touch
    /// tutorial.
    /// </summary>
    public void sendInputs()
    {
        Flashback1992Game game = Singleton<Flashback1992Game>.Instance;
        if (game == null)
        {
            return;
        }
        readTouches();
        evaluateState(game);

        float extent = Mathf.Max(1f, m_maxExtentPercent * Screen.width);
        bool[] keys = new bool[m_keys.Length];
        TrackedTouch stick = m_touches.Find((t) => { return !t.m_action; });
        TrackedTouch action = m_touches.Find((t) => { return t.m_action; });

        // Stick: walk, run, and up or down once flicked.
        int direction = 0;
        bool running = false;
        if (stick != null)
        {
            float x = Mathf.Clamp((stick.m_last.x - stick.m_origin.x) / extent, -1f, 1f);
            int side = x < 0f ? -1 : 1;
            bool reversed = side != (game.player_facingDir < 0 ? -1 : 1);
            if (Mathf.Abs(x) >= (reversed ? m_walkThresholdIfReversed : m_walkThreshold))
            {
                direction = side;
                running = Mathf.Abs(x) >= m_runThreshold;
            }
            if (stick.m_flick == 1 || stick.m_flick == -1)
            {
                if (!stick.m_flickUsed)
                {
                    stick.m_flickUsed = true;
                    if (stick.m_flick < 0)
                    {
                        validate(TouchTutorialCondition.ClimbDown);
                    }
                    else
                    {
                        validate(direction != 0 ? TouchTutorialCondition.Jump : TouchTutorialCondition.ClimbUp);
                    }
                }
                keys[stick.m_flick > 0 ? (int)Flashback1992Game.gameKeys.kUp : (int)Flashback1992Game.gameKeys.kDown] = true;
            }
        }
        keys[(int)Flashback1992Game.gameKeys.kLeft] = direction < 0;
        keys[(int)Flashback1992Game.gameKeys.kRight] = direction > 0;
        if (direction != 0 && !m_wasWalking)
        {
            validate(TouchTutorialCondition.Move);
        }
        m_wasWalking = direction != 0;

        // Action touch: held or tapped action, or one key pulse for its flick.
        bool actionHeld = m_forcedAction;
        if (action != null && action.m_flick != 0 && !action.m_flickUsed)
        {
            action.m_flickUsed = true;
            if (action.m_flick > 0)
            {
                pulse(Flashback1992Game.gameKeys.kSpace);
                validate(m_gunIsOut ? TouchTutorialCondition.GunIn : TouchTutorialCondition.GunOut);
            }
            else if (action.m_flick < 0)
            {
                pulse(Flashback1992Game.gameKeys.kEnter);
                validate(TouchTutorialCondition.Use);
            }
            else
            {
                pulse(Flashback1992Game.gameKeys.kBackspace);
                validate(game.m_state == Flashback1992Game.GameState.kStateInventory ? TouchTutorialCondition.CloseInventory : TouchTutorialCondition.OpenInventory);
            }
        }
        if (actionHeld && !m_wasAction)
        {
            if (m_gunIsOut)
            {
                validate(TouchTutorialCondition.Shoot);
            }
            else if (keys[(int)Flashback1992Game.gameKeys.kDown])
            {
                validate(TouchTutorialCondition.Pick);
            }
            else if (game.player_pgeType != 0)
            {
                validate(TouchTutorialCondition.Operate);
            }
        }
        m_wasAction = actionHeld;
        keys[(int)Flashback1992Game.gameKeys.kShift] = actionHeld || running;

        for (int k = 0; k < keys.Length; k++)
        {
            keys[k] = keys[k] || Time.time < m_pulseEnd[k];
            if (keys[k] != m_keys[k])
            {
                game.doSendKey(k, keys[k] ? 1 : 0);
                m_keys[k] = keys[k];
            }
        }
    }

    void pulse(Flashback1992Game.gameKeys key)
    {
        m_pulseEnd[(int)key] = Time.time + m_pulseTime;
    }

    void validate(TouchTutorialCondition condition)
    {
        if (m_tutorialManager == null)
        {
            m_tutorialManager = FindObjectOfType<TouchTutorialManager>();
        }
        if (m_tutorialManager != null)
        {
            m_tutorialManager.validateAction(condition);
        }
    }

    /// <summary>
    /// Releases every key. A finger still down starts its drag again from where it is, a flick it
    /// already made is spent, and a held action touch stays held.
    /// </summary>
    public void resetAll()
    {
        Flashback1992Game game = Singleton<Flashback1992Game>.Instance;
        for (int k = 0; k < m_keys.Length; k++)
        {
            if (game != null)
            {
                game.doSendKey(k, 0);
            }
            m_keys[k] = false;
            m_pulseEnd[k] = 0f;
        }
        foreach (TrackedTouch t in m_touches)
        {
            t.m_origin = t.m_last;
            if (!t.m_action)
            {
                t.m_flick = 0;
            }
            t.m_flickUsed = t.m_flick != 0;
        }
        m_tapEnd = 0f;
        m_wasWalking = false;
        m_wasAction = false;
    }

    /// <summary>
    /// Keeps each new player state in the history and follows whether the gun is out, from the
    /// same engine states as Flashback1992Game.evaluateGunState.
    /// </summary>
    void evaluateState(Flashback1992Game game)
    {
        int state = game.player_state;
        if (state == m_lastState)
        {
            return;
        }
        m_previousState = m_lastState;
        m_lastState = state;
        m_history.Add(state);
        if (m_history.Count > m_historySize)
        {
            m_history.RemoveAt(0);
        }

        if (state == 51 || state == 437 || state == 897 || state == 787 || state == 795 ||
            state == 74 || state == 75 || state == 877 || state == 821)
        {
            m_gunIsOut = true;
        }
        if (state == 869 || state == 815 || (state == 13 && m_previousState != 670) || state == 664 ||
            state == 747 || state == 670 || state == 124 || state == 860)
        {
            m_gunIsOut = false;
        }
    }

    /// <summary>
    /// Whether a touch hint applies now, from the player's state, the object under the player and
    /// the cells around the player.
    /// </summary>
    public bool checkTutorialCondition(TouchTutorialCondition condition)
    {
        Flashback1992Game game = Singleton<Flashback1992Game>.Instance;
        if (game == null)
        {
            return false;
        }
        int dir = game.player_facingDir < 0 ? -1 : 1;
        int col = game.player_x / (int)m_cellSize.x;
        int row = game.player_y / (int)m_cellSize.y;
        bool enemy = game.GetEnemyObjectInRoomBuffer(game.player_room) != null;
        bool hasItem = !string.IsNullOrEmpty(game.player_inventoryName);

        switch (condition)
        {
            case TouchTutorialCondition.Move:
                return !m_gunIsOut && !m_wasWalking;
            case TouchTutorialCondition.ClimbUp:
                return isSolid(col + dir, row) && !isSolid(col + dir, row - 1) && !isSolid(col, row - 1);
            case TouchTutorialCondition.ClimbDown:
                return m_collision != null && !isSolid(col + dir, row + 1) && !isSolid(col + 2 * dir, row + 1);
            case TouchTutorialCondition.Jump:
                return m_collision != null && !isSolid(col + dir, row + 1) && isSolid(col + 2 * dir, row + 1);
            case TouchTutorialCondition.Pick:
                return game.player_pgeType != 0 && game.player_pgeIcon != 0;
            case TouchTutorialCondition.Operate:
                return game.player_pgeType != 0 && game.player_pgeIcon == 0;
            case TouchTutorialCondition.Use:
                return hasItem;
            case TouchTutorialCondition.OpenInventory:
                return hasItem && game.m_state == Flashback1992Game.GameState.kStateGame;
            case TouchTutorialCondition.CloseInventory:
                return game.m_state == Flashback1992Game.GameState.kStateInventory;
            case TouchTutorialCondition.Shoot:
                return m_gunIsOut && enemy;
            case TouchTutorialCondition.GunOut:
                return !m_gunIsOut && enemy;
            case TouchTutorialCondition.GunIn:
                return m_gunIsOut && !enemy;
        }
        return false;
    }

    /// <summary>
    /// A cell beside the room counts as solid, one above it as free; without a grid nothing is
    /// solid.
    /// </summary>
    bool isSolid(int col, int row)
    {
        if (m_collision == null || row < 0)
        {
            return false;
        }
        if (col < 0 || col >= kColumns || row >= kRows)
        {
            return true;
        }
        return m_collision[row * kColumns + col] != 0;
    }

    public void displayHistory()
    {
        Debug.Log("[CollisionGrid] player states (oldest first): " + string.Join(" ", m_history));
        Debug.Log("[CollisionGrid] gun out: " + m_gunIsOut);
    }
}
