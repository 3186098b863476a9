/*
 * Drives a native game engine from one Unity component. Start registers three static callbacks,
 * gives the engine its data path, start time, language and a target texture, then runs InitGame
 * and starts a coroutine that issues one render event each time FixedUpdate moves a frame counter
 * forward. The native callbacks only store requests in static flags, lists and arrays, and Update
 * and handleState act on them on the main thread: sound and music, HUD text, subtitles, credits,
 * trophies and saves. Each Update also reads the engine's game state, runs the steps tied to a
 * state change, and forwards Rewired, mouse or touch-grid input as key codes through doSendKey.
 * Three save profiles are kept as byte buffers in memory, written to files through a PlatformSave
 * and shown on the slot buttons by checkOneSlot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Rewired;
using Rewired.UI.ControlMapper;
using TMPro;
using DoozyUI;
using I2.Loc;
using System;

/// <summary>
/// The callbacks the engine invokes are static methods, so the engine never needs a reference to
/// this instance. They talk to the instance only through the static fields it polls each frame.
/// </summary>
public class Flashback1992Game : Singleton<Flashback1992Game>
{
	// DEFINES
	//****************************
	[MonoPInvokeCallback(typeof(Flashback1992Game.debugCallback))]
	public static void PrintLog (string message) 
	{
		// Adds a fixed prefix to each debug message from the engine, so these lines can be told
		// apart from Unity's own output in the log.
		Debug.Log("FB:" + message);
	}

	/// <summary>
	/// Holds the pending music id from PLAYMUSIC or startMenuMusic, with -1 meaning none. Only the
	/// latest request survives: if two arrive before handleMusic runs, the first is overwritten.
	/// </summary>
	private static int s_doMusicPlay = -1;
	/// <summary>
	/// Queue of sound effect ids added by the PLAYSFX command. Duplicates are kept, so an id queued
	/// twice plays twice when handleSoundFx drains the list.
	/// </summary>
	private static List<int> s_soundToPlay = new List<int>();
	/// <summary>
	/// Holds the index into m_cineText of the subtitle line to show, or -1 when no subtitle is
	/// pending. handleCineTexts consumes it and resets it to -1.
	/// </summary>
	private static int s_doCineSubtitle = -1;
    /// <summary>
    /// These values refill the engine's rewind budget. UI_Button gives a new game the Difficult
    /// value on Difficult and the Normal value on any other difficulty, and SetDifficulty and the
    /// CHANGELEVEL command also refill the budget from these fields.
    /// </summary>
    public static uint m_rewindFrameMax_Normal = 600;
    public static uint m_rewindFrameMax_Difficult = 1500;

    /// <summary>
    /// UnityCommand compares its code argument with these members. PLAYSFX is 0 and each member
    /// after it counts up by one, so NEWLEVEL is 12 and CONRAD_HIT is 16. Reordering or inserting
    /// members changes which request a given code triggers.
    /// </summary>
    public enum UnityCommands
    {
		PLAYSFX = 0,
        PLAYMUSIC,
        STOPMUSIC,
        APPLICATION_QUIT,
        SAVEGAME,
        LOADGAME,
        CHANGELEVEL,
        DISPLAY_CINE_BOTTOM,
        CLEAR_CINE_BOTTOM,
        CAMERA_SHAKE,
        STARTCREDITS,
    	CLEAR_CINE_TEXT,
        NEWLEVEL,
        GAME_FINISHED,
        INDIRECT_HIT,
        ENNEMI_KILL,
        CONRAD_HIT
    };

    /// <summary>
    /// When true, Start skips mapping I2's current language onto m_gameLanguage and instead pushes
    /// m_gameLanguage into I2.
    /// </summary>
    public bool m_forceGameLanguage = false;

	// PRIVATE FIELDS
	//************************************
	private bool m_stopLoopingMusic = false;
    /// <summary>
    /// These flags are raised by the static UnityCommand callback and cleared by the main-thread
    /// handler that acts on them. Most of them are cleared in the same Update that sees them.
    /// </summary>
    private static bool s_doStopMusic = false;
    private static bool s_doSaveGame = false;
    private static bool s_doQuitGame = false;
    private static bool s_clearCineSubtitle = false;
    private static bool s_shakeCamera = false;
    private static bool s_startCredits = false;
    private static bool s_cineTextClear = false;

    public GameObject m_menu;

    /// <summary>
    /// Indexed by m_changeLevelId, which the Button_Level0 to Button_Level6 handlers set to 0 to 6.
    /// Each entry is used as a localization term for the start-level notification title, so the
    /// array needs seven entries.
    /// </summary>
    string[] levelNameString = { "JUNGLE OF TITAN","NEW WASHINGTON","Death Tower Show","EARTH SPACEPORT","EARTH PARADISE CLUB", "MorpH PLANET","MorpH PLANET" };

    /// <summary>
    /// Sent to the engine as an int through setGameLanguage, and also used by loadCineText to
    /// choose the subtitle file. Start can replace the default from the platform language or from
    /// I2.
    /// </summary>
    public GameLanguage m_gameLanguage = GameLanguage.LANG_EN;

	// methods for calling native function
	//************************************

    [DllImport("Flashback1992")]
    private static extern void resetCallbacks();

    [DllImport("Flashback1992")]
    private static extern int testMultiply(int v);

    [DllImport("Flashback1992")]
    private static extern void SetTimeFromUnity(float t);

    /// <summary>
    /// Start calls this with the streaming assets data folder before InitGame, so the engine knows
    /// where to read its data when it initializes.
    /// </summary>
    [DllImport("Flashback1992")] 
    private static extern void setGameDataPath(string path);
    
    /// <summary>
    /// Receives the native pointer and size of the texture created in CreateTextureAndPassToPlugin.
    /// The engine's frames are drawn into that texture.
    /// </summary>
    [DllImport("Flashback1992")] 
    private static extern void SetTextureFromUnity(System.IntPtr texture, int w, int h);

	/// <summary>
	/// The function pointer returned here goes to GL.IssuePluginEvent in CallPluginAtEndOfFrames,
	/// so the engine renders on Unity's render thread.
	/// </summary>
	[DllImport("Flashback1992")]
	private static extern System.IntPtr GetRenderEventFunc();

	[DllImport("Flashback1992")]
	private static extern void initDebugCallback(debugCallback callback);

    /// <summary>
    /// The texture the engine draws into. It is 256x224, or 512x448 when m_useFilter is set.
    /// </summary>
    private Texture2D m_textureSource = null;
    /// <summary>
    /// Created only when m_useShader is set at start. XbrImageEffect renders from m_textureSource
    /// into it every engine frame.
    /// </summary>
    private RenderTexture m_textureScaled = null; // the texture after the shader is applied
    /// <summary>
    /// Doubles both sides of the engine's target texture when set.
    /// </summary>
    public bool m_useFilter = false;
    public bool m_useShader = true;
    public Material m_secondMaterial = null;

    /// <summary>
    /// The rewind bar: handleRewindState sets its fill to value divided by max, and it only runs
    /// its rewind visuals when this is assigned.
    /// </summary>
    public UnityEngine.UI.Image m_rewindSlider = null;

    /// <summary>
    /// handleState applies m_scaleCutscene in cutscene, continue/abort and game-over states, and
    /// m_scaleNormal in every other state.
    /// </summary>
    private Vector3 m_scaleNormal = new Vector3(1.33f, 1.0f, 1.0f);
    private Vector3 m_scaleCutscene = new Vector3(1.82f, 1.37f, 1.45f);
    private Vector3 m_scaleCutsceneBigText = new Vector3(1.55f, 1.19f, 1.19f);
    
	[DllImport("Flashback1992")]
	private static extern void initCommandCallback(commandCallback callback);

    [DllImport("Flashback1992")]
    private static extern void initLocalizerCallback(localizerCallback callback);

    [DllImport("Flashback1992")]
    private static extern void initCineDisplayTextCallback(cineTextDisplayCallback callback);

    /// <summary>
    /// These delegate types describe the native callbacks. UnityCommand, UnityLocalize and
    /// UnityCineTextDisplay match them and carry MonoPInvokeCallback, so native code can call them
    /// in ahead-of-time compiled builds.
    /// </summary>
    public delegate void commandCallback(int code, int value);
    public delegate void debugCallback(string message);
    /// <summary>
    /// The returned string goes back to the engine. UnityLocalize returns the translation, or the
    /// key itself when no translation is found.
    /// </summary>
    public delegate string localizerCallback(string message, int type, int hasValue, int value);
    public delegate void cineTextDisplayCallback(int key, int x, int y, int color);

    /// <summary>
    /// Hooks for other components. m_newGameStartedCallback fires from UI_Button's reset block, and
    /// m_gameContinuedCallback fires from currentProfileLoadGame with the start level read from the
    /// save.
    /// </summary>
    public delegate void NewGameStartedDelegate();
    public delegate void GameContinuedDelegate(int level);

    public NewGameStartedDelegate m_newGameStartedCallback;
    public GameContinuedDelegate m_gameContinuedCallback;

    /// <summary>
    /// Filled field by field from GetPgeLocation's out parameters in getPgeInfos. id is not one of
    /// those outputs and is set by the caller.
    /// </summary>
    public struct PgeInfos
    {
        public int id;
        public int x;
        public int y;
        public int room;
        public int pge_type;
        public int state;
        public int life;
        public int facingDir;
        public int icon;
        public int colsize;
    }

    /// <summary>
    /// handleState casts the engine's int straight to this enum, so the members must keep the order
    /// 0 to 9 that PM_GetGameState spells out case by case.
    /// </summary>
    public enum GameState
    {
        kStateGame = 0,
        kStateInventory,
        kStateConfigurationPanel,
        kStateStoryTexts,
        kStateCutscene,
        kStateContinueAbort,
        kStateGameOver,
        kStateScore,
        kStateMenu,
        kStateRewind
    };

    /// <summary>
    /// Starts as kStateCutscene. Because handleState only acts on a difference, the first frame's
    /// transition steps run only if the engine reports some other state.
    /// </summary>
    public GameState m_state = GameState.kStateCutscene;

    /// <summary>
    /// Cast to int for setGameLanguage: LANG_FR is 0 and LANG_CS is 7.
    /// </summary>
    public enum GameLanguage
    {
        LANG_FR = 0,
        LANG_EN,
        LANG_DE,
        LANG_SP,
        LANG_IT,
        LANG_JP,
        LANG_CT,
        LANG_CS
    };

    [DllImport("Flashback1992")]
    private static extern int InitGame();

    [DllImport("Flashback1992")]
    private static extern void SendKey(int key, int pressed);

    [DllImport("Flashback1992")]
    private static extern void SetGameState(int state);

    /// <summary>
    /// Always called with 0 in the code here, once per Update from handleState and from
    /// PM_GetGameState.
    /// </summary>
    [DllImport("Flashback1992")]
    private static extern int GetGameState(int state);

    [DllImport("Flashback1992")]
    private static extern void SetMenuPage(int page);

    /// <summary>
    /// MenuState and MenuStartItems are passed as ints to SetMenuPage and SetMenuSelection to
    /// choose the engine's title-menu page and highlighted entry.
    /// </summary>
    public enum MenuState
    {
        SCREEN_TITLE = 0,
        SCREEN_SKILL,
        SCREEN_LEVEL,
        SCREEN_INFO
    };

    public enum MenuStartItems
    {
        MENU_OPTION_ITEM_START = 0,
        MENU_OPTION_ITEM_SKILL,
        MENU_OPTION_ITEM_LEVEL,
        MENU_OPTION_ITEM_INFO,
        MENU_OPTION_ITEM_QUIT,
        MENU_OPTION_ITEM_CONTINUE
    };

    [DllImport("Flashback1992")]
    private static extern void SetMenuSelection(int selection);

    [DllImport("Flashback1992")]
    private static extern void SetGameLevel(int level);

    [DllImport("Flashback1992")]
    private static extern int GetGameLevel();

    [DllImport("Flashback1992")]
    private static extern void SetGameDifficulty(int difficulty);

    [DllImport("Flashback1992")]
    private static extern int GetGameDifficulty();

	[DllImport("Flashback1992")]
	private static extern int GetCurrentCutsceneID();

    /// <summary>
    /// Rewired action names. An action's position in this list is also the key code doSendKey sends
    /// to the engine, and it matches the gameKeys member with the same name, so the two lists must
    /// stay in the same order.
    /// </summary>
    private string[] RewiredEventList = new string[] {
        "kLeft",
        "kRight",
        "kUp",
        "kDown",
        "kBackspace",
        "kShift",
        "kEscape",
        "kSpace",
        "kEnter"
    };

    /// <summary>
    /// Used as indexes into RewiredEventList and as engine key codes, from kLeft at 0 to kEnter at
    /// 8.
    /// </summary>
    public enum gameKeys
    {
        kLeft, kRight, kUp, kDown,
        kBackspace, kShift, kEscape, kSpace,
        kEnter
    };

    private string[] ETCEventList = new string[] {
        "PADLEFT",
        "PADRIGHT",
        "PADUP",
        "PADDOWN",
        "Button_Invent",
        "Button_Action",
        "Button_Menu",
        "Button_Gun",
        "Button_Use"
    }; 

    [DllImport("Flashback1992")]
    private static extern void setGameLanguage(int lang);

    [DllImport("Flashback1992")]
    private static extern void EnableRewindMode(bool enable);

    [DllImport("Flashback1992")]
    private static extern int GetRewindValue();

    [DllImport("Flashback1992")]
    private static extern int GetRewindMax();

    [DllImport("Flashback1992")]
    private static extern int GetLastSaveID();

    /// <summary>
    /// Returns an engine-owned pointer and a byte count. saveGame copies size bytes into a managed
    /// array straight away, so the pointer is not kept.
    /// </summary>
    [DllImport("Flashback1992")]
    private static extern bool GetSaveBuffer(int id, out System.IntPtr buffer, out int size);

    [DllImport("Flashback1992")]
    private static extern void SetSaveBuffer(byte[] buffer, int size);

    [DllImport("Flashback1992")]
    private static extern void SetConfigPanelItem(int index);

    /// <summary>
    /// Passed to SetConfigPanelItem: Button_Resume sends Resume, and both abort confirmations send
    /// Abort.
    /// </summary>
    public enum ConfigItem
    {
        None = 0,
        Resume,
        Save,
        Abort
    };

    [DllImport("Flashback1992")]
    private static extern void SetContinueAbortItem(int index);

    /// <summary>
    /// Passed to SetContinueAbortItem from the ContinueAbort_Continue and ContinueAbort_Quit
    /// buttons after their notification is hidden.
    /// </summary>
    public enum ContinueAbortItem
    {
        None = 0,
        Continue,
        Quit,
    };

    [DllImport("Flashback1992")]
    private static extern System.IntPtr GetText(int textType, int textID);

    /// <summary>
    /// queryPlayerStates stores the fourth and fifth outputs as player_currentInventoryObject and
    /// player_objectType. getPlayerLocation reads them into locals and discards them.
    /// </summary>
    [DllImport("Flashback1992")]
    private static extern void GetPlayerLocation(out int x, out int y, out int room, out int animseq, out int animNumber, out int state, out int life, out int facingDir);

    [DllImport("Flashback1992")]
    private static extern bool GetPlayerPgeOver(out int pgeType, out int pgeIcon,out int pgeId);

	[DllImport("Flashback1992")]
	private static extern bool HasItemInInventory(string itemName);

	[DllImport("Flashback1992")]
	private static extern bool IsEnnemyInScreen();

    [DllImport("Flashback1992")]
    private static extern void SetGodMode(bool mode);

	[DllImport("Flashback1992")]
	private static extern uint GetRewindRemainingFrames();

	[DllImport("Flashback1992")]
	private static extern void SetRewindRemainingFrames(uint frames);

	[DllImport("Flashback1992")]
	private static extern void PreviewCutscene(uint id);

	[DllImport("Flashback1992")]
	private static extern void SetCutsceneSpeed(int speed);

	[DllImport("RenderingPlugin")]
	private static extern void SetRenderBufferFromUnity(System.IntPtr texture, int w, int h);

	[DllImport("Flashback1992")]
	private static extern int GetDialogText();

	[DllImport("Flashback1992")]
	private static extern void SetDialogText(int val);

	[DllImport("Flashback1992")]
	private static extern int GetYieldSync();

	[DllImport("Flashback1992")]
	private static extern bool IsCineTextLocked();

	[DllImport("Flashback1992")]
	private static extern void EnableDisabledCutscenes(bool _enable);

    [DllImport("Flashback1992")]
    private static extern void ForceChangeLevel(int newLevel);

    [DllImport("Flashback1992")]
    private static extern void InitNewGame();

	[DllImport("Flashback1992")]
	private static extern bool RewindHasBeenUsed();

	[DllImport("Flashback1992")]
	private static extern void SetWhiteTeeShirt(bool bWhite);

	/// <summary>
	/// On success, the pointer gives the room's collision data. GetRoomCollisionBuffer copies a
	/// fixed 112 bytes from it.
	/// </summary>
	[DllImport("Flashback1992")]
	private static extern bool GetRoomCollision(int roomId,out System.IntPtr buffer);

	[DllImport("Flashback1992")]
	private static extern void SelectInventoryId(int id);

	[DllImport("Flashback1992")]
	private static extern bool GetPlayerIsOnLift();

	[DllImport("Flashback1992")]
	private static extern int GetObjectTypeListOverPge(int pge,out System.IntPtr buffer);

    [DllImport("Flashback1992")]
	private static extern System.IntPtr GetPgeName(int pgeID);

	[DllImport("Flashback1992")]
	private static extern int GetPgeLife(int pgeID);

	/// <summary>
	/// Returns raw pixel data that getIconBuffer loads as a 64x64 ARGB32 texture, which is 64*64*4
	/// = 16384 bytes.
	/// </summary>
	[DllImport("Flashback1992")]
	private static extern System.IntPtr GetIconBuffer(int id, bool useXbr);

	[DllImport("Flashback1992")]
	private static extern int GetItemInInventoryWithLife(string itemname, int life);

	[DllImport("Flashback1992")]
	private static extern void SelectInventoryItem(int itemId);

	[DllImport("Flashback1992")]
	private static extern int GetInventoryPgeId(string itemname);

	[DllImport("Flashback1992")]
	private static extern void GetPgeLocation(int id, out int x,out int y,out int room,out int pge_type,out int state,out int life, out int facingDir,out int icon, out int colsize);

	[DllImport("Flashback1992")]
	private static extern void SetNoHitAfterFallMode(bool enable);

	[DllImport("Flashback1992")]
	private static extern int GetEnemyObjectInRoom(int room,out System.IntPtr buffer);

    /// <summary>
    /// handleState shows both buttons when a cutscene in the id range it checks begins, and hides
    /// them for any other cutscene.
    /// </summary>
    public GameObject m_uiCineNextButton_IOS = null;
    public GameObject m_uiCineNextButton_Android = null;

    //------------------
    public CameraShaker m_shaker = null;
	/// <summary>
	/// A camera shake request is honoured only when at least m_shakeMinTime seconds of real time
	/// have passed since m_shakeTime. Requests inside that window are dropped, not delayed.
	/// </summary>
	public float m_shakeTime=0;
	public float m_shakeMinTime = 1.0f;

    /// <summary>
    /// Set to the chosen level by ButtonLevel_Continue, and -1 when no level has been chosen. The
    /// reset block in UI_Button starts the engine at this level and then sets it back to -1.
    /// </summary>
    public int m_debugStartLevel = -1;

    /// <summary>
    /// A snapshot of the engine's player, refreshed by queryPlayerStates every frame in the game
    /// and rewind states. The input code compares player_state with fixed state lists.
    /// </summary>
    public int player_room = 1;
    public int player_x;
    public int player_y;
    public int player_currentInventoryObject = 0;
    public int player_objectType = 0;
    public int player_state = 0;
    public int player_state_previous = 0;
    public int player_life = 0;
    public int player_facingDir = 0;
    public bool player_isOnLift = false;
    public string player_inventoryName = null;
    public int player_inventoryLife = 0;
    public int player_pgeType = 0;
    public int player_pgeIcon = 0;
    public int player_pgeId = 0;

    public TextMeshProUGUI m_cineBottomText = null;

    /// <summary>
    /// ActivateTouchInput switches between these objects: m_rewiredTouchInput in classic touch
    /// mode, m_TouchGridInput in grid mode.
    /// </summary>
    public GameObject m_rewiredTouchInput = null;
    public GameObject m_panelController = null;
    public GameObject m_TouchGridInput = null;
    public GameObject m_buttonBack = null;
    /// <summary>
    /// True selects Rewired touch and plain key forwarding. False routes in-game input through
    /// CollisionGrid. SetModernTouchMode writes the inverse of its argument here.
    /// </summary>
    public bool m_classicTouchInput = true;

	/// <summary>
	/// Set by openControlMapper. handleState reads it so that Cancel closes the control mapper
	/// instead of sending Back to the menu.
	/// </summary>
	private bool m_controlMapperOpened = false;
    private ControlMapper  m_controlMapper;
    public GameObject m_controlmapperObject = null;

    /// <summary>
    /// Highest level reached on each difficulty, indexed by OptionsManager.DifficultyLevels. Start
    /// creates it with three zero entries, optionSetLevelMax only raises entries, and
    /// refreshLevelUI shows the level buttons up to it.
    /// </summary>
    public int[] m_levelMax = null;
    public GameObject[] m_levelStartUI = null;

    /// <summary>
    /// Looked up in Awake from the matching GameObject fields. handleState redraws them only when
    /// UnityLocalize has marked their slot dirty.
    /// </summary>
    private GameText m_iconText = null;
    private GameText m_InventoryText = null;
    private GameText m_InventoryValueText = null;
    private GameText m_ScoreText = null;
    private GameText m_ScoreValueText = null;
    public GameObject m_objectIconText = null;
    public GameObject m_objectInventoryText = null;
    public GameObject m_objectInventoryValueText = null;
    public GameObject m_objectScoreText = null;
    public GameObject m_objectScoreValueText = null;

    /// <summary>
    /// Taken from the same GameObject in Awake. A story-text state starts a dialog on it, and
    /// advance() moves that dialog forward.
    /// </summary>
    private DialogManager m_dialogManager;

    public CineTextDisplayManager m_cineTextDisplayManager = null;

    /// <summary>
    /// loadCineText replaces m_cineHint with m_cineHintChinese for both Chinese languages.
    /// </summary>
    public CineHints m_cineHint = null;
    public CineHints m_cineHintChinese = null;

    public bool m_tutorialIsEnabled = false;
    /// <summary>
    /// Lines of the subtitle file for the current language, indexed by subtitle number. It stays
    /// null if loadCineText finds no file or an empty one.
    /// </summary>
    public string[] m_cineText = null;

    /// <summary>
    /// While set, Update clears input, hides touch controls and skips state, audio and saves.
    /// FixedUpdate also stops moving the frame counter, so the engine gets no render events until
    /// the flag is cleared.
    /// </summary>
    public bool m_lockForNotification = false;
    /// <summary>
    /// Selects the classic or modern sound and music group prefixes, the credits speed, the
    /// cutscene pacing in FixedUpdate, and the playlist name.
    /// </summary>
    public bool m_classicSoundMode = false;
    public bool m_playDisabledCutscenes = true;

    private Camera m_uiCamera = null;
    /// <summary>
    /// Chromatic aberration and noise values read from the OLDTVScreen in Start. exitRewindState
    /// writes them back after the rewind effect has overridden them.
    /// </summary>
    private float m_tvChromaticAberation = 0.0f;
    private float m_tvNoise = 0.0f;

    private bool m_GameServiceInitDone = false;

    /// <summary>
    /// Each of the five text GameObjects must be assigned before Awake, because GetComponent is
    /// called on every one of them.
    /// </summary>
    void Awake()
    {
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;

        m_iconText = m_objectIconText.GetComponent<GameText>();
        m_InventoryText = m_objectInventoryText.GetComponent<GameText>();
        m_InventoryValueText = m_objectInventoryValueText.GetComponent<GameText>();
        m_ScoreText = m_objectScoreText.GetComponent<GameText>();
        m_ScoreValueText = m_objectScoreValueText.GetComponent<GameText>();

        m_dialogManager = GetComponent<DialogManager>();
    }

    void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        GameDebugLogWarning("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
        
    }

    /// <summary>
    /// Besides logging, this gives any unassigned joystick to the first player with none, then
    /// pauses the game if the cached player has no joystick left.
    /// </summary>
    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        GameDebugLogWarning("A controller was disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
        ShowControllerSupport();
        
        // An assigned joystick disconnected. Automatically assign a joystick which is not assigned.
        foreach (Joystick j in ReInput.controllers.Joysticks)
        {
            // Is this joystick assigned to any player?
            if (ReInput.controllers.IsJoystickAssigned(j))
                continue; // yes, keep going

            // This joystick is not assigned to any player. Give it to the next open player
             AssignJoystickToNextOpenPlayer(j);
             
        }
        // player is the Rewired player 0 cached in Start. PauseGame only acts in the game state
        // while the player is alive, so losing a joystick in a menu does not pause.
        if (player != null && player.controllers != null)
        {
            if (player.controllers.joystickCount == 0)
            {
                PauseGame();
            }
            GameDebugLogWarning("player joy count = " + player.controllers.joystickCount);
        }
    }

    /// <summary>
    /// Only the first player in Rewired's order with no joystick gets this one. If every player
    /// already has a joystick, it stays unassigned.
    /// </summary>
    private void AssignJoystickToNextOpenPlayer(Joystick j)
    {
        
        foreach (Player p in ReInput.players.Players)
        {
            // Because a player is skipped once it has any joystick, each player receives at most
            // one joystick through this path.
            if (p.controllers.joystickCount > 0) continue; // player already has a joystick

            // The second argument tells Rewired to remove the joystick from any other player
            // before assigning it.
            p.controllers.AddController(j, true);
            GameDebugLogWarning("joystick " + j.name + " assigned to player " + p.name);
            break;
        }
    }

    void ShowControllerSupport()
    {
    }

    void OnControllerPreDisconnect(ControllerStatusChangedEventArgs args)
    {
        GameDebugLog("A controller is being disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
    }

    /// <summary>
    /// Releases what Start and Awake set up: the native callbacks through resetCallbacks, and the
    /// three Rewired event subscriptions.
    /// </summary>
    void OnDestroy()
    {
        base.OnDestroy();
        resetCallbacks();

        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
        ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;
    }

    /// <summary>
    /// Sets player to Rewired player 0 each time it runs, which Update does every frame. The value
    /// it returns is always false.
    /// </summary>
    private bool checkIfHalfConnectedDual()
    {
        player = ReInput.players.GetPlayer(0);

        for (int i = 0; i < player.controllers.joystickCount; i++)
        {
            Joystick joystick = player.controllers.Joysticks[i];
        }

        return false;
    }


	//-----------------------------------
	// StateCallbacks called from C++ Dll
	//-----------------------------------
	[MonoPInvokeCallback(typeof(Flashback1992Game.commandCallback))]
	public static void UnityCommand (int message,int _value)
    {
        // Called by the engine, this method only records requests in static fields for the Update
        // handlers. PLAYSFX and PLAYMUSIC return straight away; every other code falls through the
        // chain to the end.
        if (message == (int)UnityCommands.PLAYSFX)
        {
            // Each PLAYSFX adds an entry, so three identical requests before the next Update give
            // three plays.
            s_soundToPlay.Add(_value);
            return;
        }
		else if (message == (int)UnityCommands.PLAYMUSIC)
        {
            // Overwrites any music request still pending, so only the newest id reaches
            // handleMusic.
            s_doMusicPlay = _value;
            return;
        }
		else if (message == (int)UnityCommands.STOPMUSIC)
        {
            s_doStopMusic = true;
        }
		else if (message == (int)UnityCommands.APPLICATION_QUIT)
        {
            s_doQuitGame = true;
        }
		else if (message == (int)UnityCommands.SAVEGAME)
        {
            s_doSaveGame = true;
        }
		else if (message == (int)UnityCommands.LOADGAME)
        {
            //Do nothing for now...
        }
		else if (message == (int)UnityCommands.CHANGELEVEL)
        {
            // The level is only recorded here. handleState applies it once the state is
            // kStateGame, so the level maximum is not raised while a cutscene or menu is showing.
            int currentLevel = GetGameLevel();
            int currentDifficulty = GetGameDifficulty();
            s_recordLevelMax = currentLevel;
            s_doRecordLevelMax = true;

            // Only when the engine reports difficulty 1 does a level change refill the rewind
            // budget, to m_rewindFrameMax_Normal.
            if (currentDifficulty == 1)
                SetRewindRemainingFrames(m_rewindFrameMax_Normal);
        }
		else if (message == (int)UnityCommands.DISPLAY_CINE_BOTTOM)
        {
            // handleCineTexts reads this index only in the cutscene state. An index outside
            // m_cineText is logged and discarded.
            s_doCineSubtitle = _value;
        }
		else if (message == (int)UnityCommands.CLEAR_CINE_BOTTOM)
        {
            s_clearCineSubtitle = true;
        }
		else if (message == (int)UnityCommands.CAMERA_SHAKE)
        {
            s_shakeCamera = true;
        }
		else if (message == (int)UnityCommands.STARTCREDITS)
        {
            s_startCredits = true;

            Debug.Log("Starting CREDITS");
        }
		else if (message == (int)UnityCommands.CLEAR_CINE_TEXT)
        {
            s_cineTextClear = true;
        }
		else if (message == (int)UnityCommands.GAME_FINISHED)
        {
            // The trophy flags are acted on in handleTrophys, which Update calls before handling
            // the input lock, so trophies are processed even while a notification holds the game.
            s_doTrophyGameFinishedUnlock = true;
        }
		else if (message == (int)UnityCommands.INDIRECT_HIT)
        {
            s_doTrophyIndirectKillUnlock = true;
        }
		else if (message == (int)UnityCommands.ENNEMI_KILL)
        {
            s_doTrophyAddOneKill = true;
        }
		else if(message == (int)UnityCommands.CONRAD_HIT)
		{
            Debug.LogWarning("CONRAD HIT");
        }
		else if (message == (int)UnityCommands.NEWLEVEL)
        {
            s_doTrophyUnlock = true;
        }
        else
        {
            // Any unknown code is logged together with its value, with no other effect.
            Debug.Log("COMMAND:" + message+" v="+_value);
        }
    }

    /// <summary>
    /// One cache per HUD slot, for the icon, score and inventory texts. UnityLocalize fills a slot
    /// and marks it dirty, and handleState draws and clears it during the game and inventory
    /// states.
    /// </summary>
    private static string m_type0_string = null;
    private static int m_type0_value = 0;
    private static int m_type0_hasValue = 0;
    private static bool m_type0_dirty = false;
    private static string m_type1_string = null;
    private static int m_type1_value = 0;
    private static int m_type1_hasValue = 0;
    private static bool m_type1_dirty = false;
    private static string m_type2_string = null;
    private static int m_type2_value = 0;
    private static int m_type2_hasValue = 0;
    private static bool m_type2_dirty = false;

    [MonoPInvokeCallback(typeof(Flashback1992Game.localizerCallback))]
    public static string UnityLocalize (string _key, int _type,int _hasValue, int _value)
    {
        // Only types 0, 1 and 2 touch a HUD slot. Any other type still gets a translation back,
        // with no HUD change.
        if (_type == 0)
        {// type 0 = icon
            m_type0_string = _key;
            m_type0_value = _value;
            m_type0_hasValue = _hasValue;
            m_type0_dirty = true;
        }
		else if (_type == 1)
        {// type 1 = current score or credits
            m_type1_string = _key;
            m_type1_value = _value;
            m_type1_hasValue = _hasValue;
            m_type1_dirty = true;
        }
		else if (_type == 2)
        {
            // For the inventory slot an empty key is shown as TIME, but the lookup and the return
            // below still use the original key.
            if (_key == string.Empty)
            {
                m_type2_string = "TIME";
            }
            else
            {
                m_type2_string = _key;
            }
            m_type2_value = _value;
            m_type2_hasValue = _hasValue;
            m_type2_dirty = true;
        }

        // A missing or empty translation falls back to the key itself, so the engine always gets
        // the string it asked about when no entry exists.
        string str = I2.Loc.ScriptLocalization.Get(_key);

        if (string.IsNullOrEmpty(str))
        {
            return _key;
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Parallel arrays with room for 50 cutscene text entries. s_cineText_count is the number in
    /// use, and handleCineTexts sets it back to 0 after passing the entries on.
    /// </summary>
    private static int s_cineText_count = 0;
    private static int[] s_cineTextId = new int[50];
    private static int[] s_cineTextX = new int[50];
    private static int[] s_cineTextY = new int[50];
    private static int[] s_cineTextYColor = new int[50];

    [MonoPInvokeCallback(typeof(Flashback1992Game.cineTextDisplayCallback))]
    public static void UnityCineTextDisplay(int _key, int _x, int _y, int _color)
    {
        // An entry whose key, position and color all equal a pending entry is ignored. For
        // example, two identical requests in one frame give one entry. Once 50 entries are
        // pending, new ones are dropped.
        for (int i = 0; i < s_cineText_count; i++)
        {
            if(s_cineTextId[i] == _key &&
                s_cineTextX[i] == _x &&
                s_cineTextY[i] == _y &&
                s_cineTextYColor[i] == _color)
                return;
        }

        // The bound keeps the write inside the 50-slot arrays. Entries past the limit are dropped
        // without notice.
        if(s_cineText_count < 50)
        {
            s_cineTextId[s_cineText_count] = _key;
            s_cineTextX[s_cineText_count] = _x;
            s_cineTextY[s_cineText_count] = _y;
            s_cineTextYColor[s_cineText_count] = _color;
            ++s_cineText_count;
        }
    }

    //------------------------
    void Start()
    {
        // Start's order matters: language first, so loadCineText picks the right file, then saves
        // and trophies, then the engine callbacks, data path, time, texture and language, and
        // finally InitGame and the render coroutine.
        SRDebug.Init();

        // All three maxima start at zero. Start writes these zeros into the OptionsManager keys
        // before OptionsManager.doLoad runs.
        m_levelMax = new int[3];
        m_levelMax[(int)OptionsManager.DifficultyLevels.Easy] = 0;
        m_levelMax[(int)OptionsManager.DifficultyLevels.Normal] = 0;
        m_levelMax[(int)OptionsManager.DifficultyLevels.Difficult] = 0;

		// The language comes from GOG Galaxy when it reports one, which also sets
		// m_forceGameLanguage. Otherwise I2's current language name is mapped onto the enum, and
		// m_gameLanguage stays at its default if the name is not matched.
		string uLang = I2.Loc.LocalizationManager.CurrentLanguage;
		Debug.Log("[Game][Init] Current Language ="+uLang);
		
		// GetGogLanguage maps only five languages and falls back to English, so a Galaxy language
		// outside those five forces English.
		if(Galaxy.GalaxyManager.Instance)
		{
			string galaxyLanguage = Galaxy.GalaxyManager.Instance.GetCurrentGameLanguage() ;
			if(!string.IsNullOrEmpty(galaxyLanguage))
			{
				Debug.Log("Forced by GOG :" + galaxyLanguage);
				m_gameLanguage = GetGogLanguage(galaxyLanguage);
				m_forceGameLanguage = true;
			}
		}

        // Each case changes the language only if I2 has that language. A name I2 reports but lacks
        // data for leaves the default in place.
        if(!m_forceGameLanguage)
        {
			switch (uLang)
			{
				case "French":
					if (I2.Loc.LocalizationManager.HasLanguage("French", true, true, true))
						m_gameLanguage = GameLanguage.LANG_FR;
					break;
	
				case "English":
					if (I2.Loc.LocalizationManager.HasLanguage("English", true, true, true))
						m_gameLanguage = GameLanguage.LANG_EN;
					break;
	
				case "German":
					if (I2.Loc.LocalizationManager.HasLanguage("German", true, true, true))
						m_gameLanguage = GameLanguage.LANG_DE;
					break;
	
				case "Italian":
					if (I2.Loc.LocalizationManager.HasLanguage("Italian", true, true, true))
						m_gameLanguage = GameLanguage.LANG_IT;
					break;
	
				case "Spanish":
					if (I2.Loc.LocalizationManager.HasLanguage("Spanish", true, true, true))
						m_gameLanguage = GameLanguage.LANG_SP;
					break;
	
				case "Japanese":
					if (I2.Loc.LocalizationManager.HasLanguage("Japanese", true, true, true))
						m_gameLanguage = GameLanguage.LANG_JP;
					break;
	
				case "Chinese (Simplified)":
					if (I2.Loc.LocalizationManager.HasLanguage("Chinese (Simplified)", true, true, true))
						m_gameLanguage = GameLanguage.LANG_CS;
					break;
	
				case "Chinese (Traditional)":
					if (I2.Loc.LocalizationManager.HasLanguage("Chinese (Traditional)", true, true, true))
						m_gameLanguage = GameLanguage.LANG_CT;
					break;
			}
		}
		else
		{
			// The forced direction: m_gameLanguage is pushed into I2 so that UI translations match
			// the language the engine is told to use.
			switch (m_gameLanguage)
			{
			case GameLanguage.LANG_FR:
					if (I2.Loc.LocalizationManager.HasLanguage("French", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "French";
					break;
	
			case GameLanguage.LANG_EN:
					if (I2.Loc.LocalizationManager.HasLanguage("English", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "English";
					break;
	
			case GameLanguage.LANG_DE:
					if (I2.Loc.LocalizationManager.HasLanguage("German", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "German";
					break;
	
			case GameLanguage.LANG_IT:
					if (I2.Loc.LocalizationManager.HasLanguage("Italian", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "Italian";
					break;
	
			case GameLanguage.LANG_SP:
					if (I2.Loc.LocalizationManager.HasLanguage("Spanish", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "Spanish";
					break;
	
			case GameLanguage.LANG_JP:
					if (I2.Loc.LocalizationManager.HasLanguage("Japanese", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "Japanese";
					break;
	
			case GameLanguage.LANG_CT:
					if (I2.Loc.LocalizationManager.HasLanguage("Chinese (Traditional)", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "Chinese (Traditional)";
					break;
	
			case GameLanguage.LANG_CS:
					if (I2.Loc.LocalizationManager.HasLanguage("Chinese (Simplified)", true, true, true))
						I2.Loc.LocalizationManager.CurrentLanguage = "Chinese (Simplified)";
					break;
			}
		}
        // Chargement du texte des cinématiques :
        loadCineText();

        // On instancie ncessairement PlatformSave : Ici on creer une instance de Save Système (gestion des systèmes de sauvegardes). d'abord on initialise la structure de save.
        m_platformSave = new PlatformSaveStandalone();

        // With this false, getProfileBuffer and setProfileBuffer use the local buffer array until
        // a cloud setup coroutine changes it.
        m_cloudSaveGame = false;

        m_platformSave.Initialize();

		// Creates the Galaxy trophy backend. handleTrophys and the debug trophy methods call
		// unlock on it.
		m_platformTrophy = new PlatformTrophyGalaxy();
		m_platformTrophy.Initialize();

        // Cached here for input polling. checkIfHalfConnectedDual sets it again each frame.
        player = ReInput.players.GetPlayer(0);

			
        GameObject backSceneGameObject = GameObject.Find("BackScene");
        if (backSceneGameObject)
        {
            backSceneGameObject.SetActive(false);
        }

        // on eteint et redemarre la plane pour pouvoir faire un seul point de passage de setGameDataPath avant GameApplication::Init() (uniquement pour 3DS)
        MeshRenderer screenRenderer = GetComponent<MeshRenderer>();

        if (screenRenderer)
        {
            screenRenderer.enabled = false;
        }

        if (screenRenderer)
        {
            screenRenderer.enabled = true;
        }
			
        if (backSceneGameObject)
        {
            backSceneGameObject.SetActive(true);
        }

        // The callbacks are registered before InitGame, so any command, localization or
        // cutscene-text request the engine makes while it initializes has a handler.
        initCommandCallback(UnityCommand);
        initLocalizerCallback(UnityLocalize);
        initCineDisplayTextCallback(UnityCineTextDisplay);

        //////////////////////////////////////////////////////////////////
        // initalize rendering
		QualitySettings.vSyncCount = 0;
		// VSync is off and the target is 30 frames per second. The engine's own frame steps come
		// from FixedUpdate's counter, not from this rate.
		Application.targetFrameRate = 30;
		
		// The engine reads its data from the data folder inside Unity's streaming assets path.
		string dataPath = Application.streamingAssetsPath + "/data";
		Debug.Log("[Game][Init] Streaming Asset Path : "+dataPath);
		setGameDataPath(dataPath);
		SetTimeFromUnity(Time.realtimeSinceStartup);
		// Must run before InitGame so the engine has a render target when it starts.
		CreateTextureAndPassToPlugin();

		// Passes the enum's number, for example 0 for French and 1 for English.
		setGameLanguage((int)m_gameLanguage);
		
        //////////////////////////////////////////////////////////////////
		SetGodMode(m_godMode);

        // The TV screen effect's starting chromatic aberration and noise are stored here so rewind
        // can override them and exitRewindState can put them back.
        if (m_uiCamera == null)
		{
			GameObject uiCamera = GameObject.Find("UI Camera");
			if (uiCamera != null)
			{
				m_uiCamera = uiCamera.GetComponent<Camera>();

                if (m_uiCamera != null)
				{
					m_oldTvScreen = m_uiCamera.GetComponent<OLDTVScreen>();
					if (m_oldTvScreen != null)
					{
						m_tvChromaticAberation = m_oldTvScreen.chromaticAberrationMagnetude;
						m_tvNoise = m_oldTvScreen.noiseMagnetude;
					}
				}
			}
		}

        // An InitGame result of 0 means success and starts the render loop by method name. Any
        // other result only logs an error, and no engine frames are ever rendered.
        if (InitGame() == 0)
        {
			Debug.Log("[Game][Init] Starting Cororoutine CallPluginAtEndOfFrames");
            StartCoroutine("CallPluginAtEndOfFrames");
        }
        else
        {
            GameDebugLogError("[Game][Init] InitGame returned an error");
        }
		// Writes the level maxima array, which is still all zeros at this point, into the option
		// keys before the options are loaded.
		Singleton<OptionsManager>.Instance.SetKey("Level_Max_Easy", m_levelMax[(int)OptionsManager.DifficultyLevels.Easy]);
        Singleton<OptionsManager>.Instance.SetKey("Level_Max_Normal", m_levelMax[(int)OptionsManager.DifficultyLevels.Normal]);
        Singleton<OptionsManager>.Instance.SetKey("Level_Max_Hard", m_levelMax[(int)OptionsManager.DifficultyLevels.Difficult]);

        // la in game touch input est desactive par default. on repasse en mode classic

        SetModernTouchMode(false);
        // Loads stored options after the zeros above. Any level maxima it loads therefore replace
        // those zeros.
        Singleton<OptionsManager>.Instance.doLoad();

        // The friendly names are set up before SongChanged is subscribed, so the first song change
        // can already be looked up.
        if (m_playlistController)
        {
            initializeFriendlySongName();
            m_playlistController.SongChanged += SongHasChanged;
        }

		activateControlMapper();

    }

    /// <summary>
    /// Matches lowercase Galaxy language names. For example, "german" gives LANG_DE, while
    /// "japanese" falls through to the default case, is logged and comes back as English.
    /// </summary>
    private GameLanguage GetGogLanguage(string language)
    {

        GameLanguage glan = GameLanguage.LANG_EN;
		
		switch(language)
		{
			case "english":
	            glan = GameLanguage.LANG_EN;
			break;
			
			case "french":
	            glan = GameLanguage.LANG_FR;
			break;
			
			
			case "german":
	            glan = GameLanguage.LANG_DE;
			break;
			
			case "italian":
	            glan = GameLanguage.LANG_IT;
			break;
			
			case "spanish":
	            glan = GameLanguage.LANG_SP;
			break;
			
			
            // Any unmatched name keeps the English value set before the switch.
            default:
                Debug.LogWarning("Unrecognized Gog language :" + language);
                break;
            
		}
		
		return(glan);
    }

    /// <summary>
    /// Clearing m_logoIsPlaying resumes Update and FixedUpdate and lets the render coroutine
    /// continue.
    /// </summary>
    void videoFinished(bool userbreak)
    {
        GameDebugLog("PLay Video - Finished");

        m_logoIsPlaying = false;
    }

	/// <summary>
	/// Sent to the engine in Start and again whenever debugToggleGodMode changes it.
	/// </summary>
	public bool m_godMode = false;
    /// <summary>
    /// While true, Update and FixedUpdate return early and the render coroutine keeps waiting, so
    /// the engine neither gets input nor advances.
    /// </summary>
    public bool m_logoIsPlaying = false;
    public GameObject m_SaveUI = null;

    /// <summary>
    /// Refreshed at the top of each Update. It turns off mouse handling in sendRewiredInputs and
    /// gates profile selection in selectProfile.
    /// </summary>
    public bool m_joystickIsInUse = false;
    private Player player = null;

    /// <summary>
    /// The result depends on the type of the last active controller: a joystick gives gamepad mode,
    /// while keyboard, mouse and custom controllers give desktop mode. With no last active
    /// controller, the keyboardPadSwitchManager flag decides.
    /// </summary>
    bool SelectJoystick()
    {
        bool gamepadMode = false;

        if (player != null)
        {
            // As long as you have a gamepad connected, it will switch to gamepad mode,
            // then pressing key on the keyboard or using the mouse will switch it to desktop mode.
            Controller controller = player.controllers.GetLastActiveController();

            if (controller != null)
            {
                // While a joystick is the last active controller, the ModernTouchMode option is
                // set to false on every frame.
                if (controller.type == ControllerType.Joystick)
                {
                    gamepadMode = true;

					Singleton<OptionsManager>.Instance.SetKey("ModernTouchMode", false);
                }
                else if (controller.type == ControllerType.Keyboard || controller.type == ControllerType.Mouse || controller.type == ControllerType.Custom)
                {
                    gamepadMode = false;
                }
            }
            else
            {
                // lastactivecontroller is null so we rely on the value in keyboardPadSwitchManager
                gamepadMode = !Singleton<keyboardPadSwitchManager>.Instance.m_keyboard;
            }
        }
        else
        {
            gamepadMode = false;
        }

        return gamepadMode;
    }

    void checkForGameCenter()
    {
    }

	private bool m_loginHasFailed = false;

    void OnUserLoginSucceeded()
    {
        Debug.Log("User\tlogged\tin\tsuccessfully.");
    }

    void OnUserLoginFailed()
    {
        Debug.Log("User\tlogin\tfailed.");
        m_loginHasFailed = true;
    }

    /// <summary>
    /// Set when credits begin inside a cutscene. It lowers the cutscene speed in FixedUpdate, and
    /// handleCineTexts stops the credits once the state leaves kStateCutscene.
    /// </summary>
    bool m_creditsIsPlaying = false;
    /// <summary>
    /// These public static flags are raised by the engine callback and consumed by handleTrophys on
    /// the main thread.
    /// </summary>
    public static bool s_doTrophyUnlock = false;
	public static bool s_doTrophyGameFinishedUnlock = false;
	public static bool s_doTrophyIndirectKillUnlock = false;
	public static bool s_doTrophyAddOneKill = false;

    public PlatformTrophyBase m_platformTrophy = null;

    /// <summary>
    /// A level recorded by the CHANGELEVEL command, held until handleState sees kStateGame.
    /// </summary>
    static bool s_doRecordLevelMax = false;
    static int s_recordLevelMax = 0;

    void Update()
    {
        // While the logo plays nothing else runs, including input forwarding and the trophy and
        // save backends' updates.
        if (m_logoIsPlaying)
        {
            return;
        }

        // Read before input forwarding, so this frame's mouse handling uses the controller that
        // was active most recently.
        m_joystickIsInUse = SelectJoystick();

        if(m_platformTrophy != null)
          m_platformTrophy.Update();

    	if(m_platformSave != null)
        	m_platformSave.Update();

        // Called for its side effect of setting player to Rewired player 0. Its return value is
        // ignored.
        checkIfHalfConnectedDual();
        handleTrophys();

        // While the game is locked for a notification, the engine is held with all keys released
        // and touch controls hidden. Sounds queued meanwhile stay in s_soundToPlay and play once
        // the lock is lifted.
        if (m_lockForNotification)
        {
            handleDebugEditor();
            clearRewiredInputs();
            ActivateTouchInput(false);
            if (!m_classicTouchInput)
            {
                if (CollisionGrid.Instance)
                {
                    CollisionGrid.Instance.resetAll();
                }
            }
            return;
        }
        // Runs before input routing, so m_state matches the engine's current state and the player
        // snapshot is fresh for the gun logic.
        handleState();
 
        // Score and cutscene states always take Rewired input, even in grid mode. Menu,
        // configuration, story-text and continue/abort states get every key released, because
        // dialog progress is read straight from Rewired in handleState.
        if (m_state == GameState.kStateScore || m_state == GameState.kStateCutscene)
        {
            sendRewiredInputs();
            resetRewindTouchKeys();
        }
        else if (m_state != GameState.kStateMenu && m_state != GameState.kStateConfigurationPanel && m_state != GameState.kStateStoryTexts && m_state != GameState.kStateContinueAbort)
        {
            // Grid mode: during rewind only the four rewind keys are sent, and in the other
            // remaining states, such as game, inventory and game over, CollisionGrid sends the
            // keys.
            if (!m_classicTouchInput)
            {
                if (m_state == GameState.kStateRewind)
                    handleRewindTouchSendKeys();
                else
                {
                    resetRewindTouchKeys();
                    if (CollisionGrid.Instance)
                    {
                        CollisionGrid.Instance.sendInputs();
                    }
                }
            }
            else
            {
                sendRewiredInputs();
                resetRewindTouchKeys();
            }
        }
        else
        {
            // States that take no keys also have the grid's held inputs reset, so no touch stays
            // held in the engine.
            if (!m_classicTouchInput)
            {
                if (CollisionGrid.Instance)
                {
                    CollisionGrid.Instance.resetAll();
                }
            }

            clearRewiredInputs();
            resetRewindTouchKeys();
        }

        // Touch controls are shown only in the game, story-text, inventory and rewind states.
        // ActivateTouchInput also keeps the grid hidden during rewind.
        if (m_state == GameState.kStateGame || m_state == GameState.kStateStoryTexts ||
            m_state == GameState.kStateInventory || m_state == GameState.kStateRewind)
        {
            ActivateTouchInput(true);
        }
        else
        {
            ActivateTouchInput(false);
        }

        // Audio runs after handleState, so a change into or out of rewind in this frame already
        // affects whether queued sounds and music play.
        handleSoundFx();
        handleMusic();

		handleCineTexts();
		handeGameExit();

        // A save requested outside the game state is not dropped. The flag stays set and the save
        // runs on the first Update back in kStateGame.
        if (s_doSaveGame && m_state == GameState.kStateGame)
        {
            saveGame((int)m_currentProfile);
            s_doSaveGame = false;
        }

        handleDebugEditor();
        // The shake request is always cleared. For example, with m_shakeMinTime at 1.0, a shake at
        // 10.0 s blocks a request at 10.6 s, which is discarded, not delayed.
        if (s_shakeCamera)
        {
            // Uses real time since startup, so the throttle is not affected by Time.timeScale.
            if (m_shaker && Time.realtimeSinceStartup - m_shakeTime > m_shakeMinTime)
            {
                m_shaker.Shake (0.0075f,0.5f,0.0f);
                m_shakeTime = Time.realtimeSinceStartup;
            }
            s_shakeCamera = false;
        }
     }

    /// <summary>
    /// Held states of the four keys sent during rewind in grid mode. Every other input path clears
    /// them so a stale press is not sent on the next rewind.
    /// </summary>
    private bool m_rewind_forcedAction = false;
    private bool m_rewind_escape = false;
    private bool m_rewind_moveLeft = false;
    private bool m_rewind_moveRight = false;

    private void resetRewindTouchKeys()
    {
        m_rewind_forcedAction = false;
        m_rewind_escape = false;
        m_rewind_moveLeft = false;
        m_rewind_moveRight = false;
    }

    /// <summary>
    /// Tracks press and release edges for shift, escape, left and right, and sends all four held
    /// states every frame. Up, down, backspace, space and enter are not sent during a grid-mode
    /// rewind.
    /// </summary>
    void handleRewindTouchSendKeys()
    {
        // This local variable hides the player field but refers to the same Rewired player 0.
        Player player = ReInput.players.GetPlayer(0);

        if (player.GetButtonDown(RewiredEventList[(int)gameKeys.kShift]))
        {
            m_rewind_forcedAction = true;
        }
        else if (player.GetButtonUp(RewiredEventList[(int)gameKeys.kShift]))
        {
            m_rewind_forcedAction = false;
        }

        if (player.GetButtonDown(RewiredEventList[(int)gameKeys.kEscape]))
        {
            m_rewind_escape = true;
        }
        else if (player.GetButtonUp(RewiredEventList[(int)gameKeys.kEscape]))
        {
            m_rewind_escape = false;
        }


        if (player.GetButtonDown(RewiredEventList[(int)gameKeys.kLeft]))
        {
            m_rewind_moveLeft = true;
        }
        else if (player.GetButtonUp(RewiredEventList[(int)gameKeys.kLeft]))
        {
            m_rewind_moveLeft = false;
        }

        if (player.GetButtonDown(RewiredEventList[(int)gameKeys.kRight]))
        {
            m_rewind_moveRight = true;
        }
        else if (player.GetButtonUp(RewiredEventList[(int)gameKeys.kRight]))
        {
            m_rewind_moveRight = false;
        }

        // All four keys are sent every frame, not just on changes, so the engine sees the held
        // state continuously for as long as rewind lasts.
        doSendKey((int)gameKeys.kLeft, m_rewind_moveLeft? 1:0);
        doSendKey((int)gameKeys.kRight, m_rewind_moveRight ? 1 : 0);
        doSendKey((int)gameKeys.kShift, m_rewind_forcedAction ? 1 : 0);
        doSendKey((int)gameKeys.kEscape, m_rewind_escape ? 1 : 0);
    }

    /// <summary>
    /// Classic mode shows only the Rewired touch overlay. Grid mode shows only the grid, and also
    /// hides the grid during rewind even when bActive is true.
    /// </summary>
    private void ActivateTouchInput(bool bActive)
    {
        if (m_classicTouchInput)
        {
            m_rewiredTouchInput.SetActive(bActive);
            m_TouchGridInput.SetActive(false);
        }
        else
        {
            m_rewiredTouchInput.SetActive(false);

            // Rewind uses handleRewindTouchSendKeys instead of the grid, so the grid stays hidden
            // there.
            if (m_state == GameState.kStateRewind)
            {
                m_TouchGridInput.SetActive(false);
            }
            else
            {
                m_TouchGridInput.SetActive(bActive);
            }
        }
    }

	/// <summary>
	/// Seconds left in the minimum display time of the current bottom subtitle. A new subtitle sets
	/// it to 3, and a clear request waits until it reaches zero.
	/// </summary>
	private float m_textDisplayTime = 0.0f;

	/// <summary>
	/// Works only in the cutscene state. Any other state resets the display timer, drops a pending
	/// credits start and stops credits that are playing.
	/// </summary>
	private void handleCineTexts()
	{
		if (m_state == GameState.kStateCutscene)
		{
			m_textDisplayTime -= Time.deltaTime;
			// A clear request waits for the display time. For example, if a clear arrives 1 s
			// after a subtitle appears, the flag stays set and the text stays up about 2 s more.
			if (s_clearCineSubtitle && m_textDisplayTime <= 0.0f)
			{
				if (m_cineBottomText != null)
				{
					m_cineBottomText.SetText(string.Empty);
					if (m_cineTextDisplayManager)
					{
						m_cineTextDisplayManager.Reset();
					}
				}
				s_clearCineSubtitle = false;
			}
			
			// The pending index is always consumed, whether the text is shown, missing or out of
			// range.
			if (s_doCineSubtitle >= 0)
			{
				if (m_cineBottomText != null)
				{
					// Checks the index against m_cineText. An index past the end is logged and not
					// shown.
					if (s_doCineSubtitle < m_cineText.Length)
					{
                        string resultString = m_cineText[s_doCineSubtitle];

						if (!string.IsNullOrEmpty(resultString))
						{
							// Only the first line of an entry is used, and '|' separators inside
							// it become spaces. For example, "A|B" is shown as "A B " with a
							// trailing space.
							string[] strings = resultString.Split(new char[] { '\n' });

							if (strings.Length > 0)
                            {
								// GERER LES SEPARATEURS DE TEST :
								string[] strCut;
								string displayStr = string.Empty;

                                // Split keeps empty pieces, so "A||B" gives three pieces and shows
                                // as "A  B ".
                                strCut = strings[0].Split(new char[] { '|' });
								for(int i = 0;i<strCut.Length;i++)
								{
									displayStr = displayStr + strCut[i]+" ";
								}

				                m_cineBottomText.SetText (displayStr);
				                m_textDisplayTime = 3.0f;
			             	}
						}
						else
						{
							GameDebugLogError("Marshall returned null");
						}

					}
					else
					{
						GameDebugLogError("GetText returned null");
					}
				}
				
				s_doCineSubtitle = -1;
			}
			
			// The clear runs before the flush below, so entries queued before the clear in the
			// same frame are dropped together with the manager's current text.
			if (s_cineTextClear)
			{
				m_cineTextDisplayManager.Reset();
				s_cineText_count = 0;
				s_cineTextClear = false;
			}
			
			// Pending entries are passed to the manager and the count is reset, so duplicate
			// checks in UnityCineTextDisplay only compare entries that arrive before the next
			// flush.
			if (s_cineText_count > 0)
			{
				for (int i = 0; i < s_cineText_count; i++)
				{
					m_cineTextDisplayManager.addText(s_cineTextId[i], s_cineTextX[i], s_cineTextY[i], s_cineTextYColor[i]);
				}
				
				s_cineText_count = 0;
			}
			
			// The start request is consumed once. Credits scroll at speed 50 in classic sound mode
			// and 45 otherwise.
			if (s_startCredits)
			{
				s_startCredits = false;
                if (m_classicSoundMode)
                {
                    Credits.getInstance().speed = 50;
                }
                else
                {
                    Credits.getInstance().speed = 45;
                }
				Credits.getInstance().beginCredits();
				m_creditsIsPlaying = true;
			}
		}
		else
		{
			// Leaving the cutscene state cancels any pending credits start and stops credits that
			// are playing, so credits never carry over into gameplay or menus.
			m_textDisplayTime = 0.0f;
			
			if (s_startCredits)
				s_startCredits = false;
			
			if (m_creditsIsPlaying)
			{
				Credits.getInstance().StopAll();
				m_creditsIsPlaying = false;
			}
		}
	}
	
	/// <summary>
	/// Clears queued sounds, stops all MasterAudio output and releases the native callbacks before
	/// asking Unity to quit.
	/// </summary>
	private void handeGameExit()
	{
		if (s_doQuitGame)
		{
			s_doQuitGame = false;
			s_soundToPlay.Clear();
			DarkTonic.MasterAudio.MasterAudio.StopEverything();
            resetCallbacks();
            GameDebugLogError ("APPLICATION QUIT");
			Application.Quit();
		}
	}

	/// <summary>
	/// A stop is handled before a pending play, so a stop and a play in the same frame end with the
	/// new music running. A stop is also honoured during rewind.
	/// </summary>
	private void handleMusic()
	{
		if (s_doStopMusic)
		{
			DarkTonic.MasterAudio.MasterAudio.StopBus("MUSIC");
			s_doStopMusic = false;
		}
		
		// During rewind the pending music id is neither played nor cleared, so it plays on the
		// first frame after rewind ends.
		if (m_state != GameState.kStateRewind && s_doMusicPlay >= 0)
		{
			// This id is dropped when the engine reports no enemy on screen, and also at random
			// with a 25% chance. Otherwise it goes through to playback.
			if(s_doMusicPlay == 77)
			{
				if(!IsEnnemyInScreen() || 
					UnityEngine.Random.Range(0.0f,1.0f)<0.25f) 
				{
					s_doMusicPlay = -1;
				}
			}
			
			// Checked again because the branch above may have cleared the request.
			if (s_doMusicPlay >= 0)
			{
                if (m_classicSoundMode)
                {
                    if (DarkTonic.MasterAudio.MasterAudio.SoundGroupExists("flashback-" + s_doMusicPlay))
                        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("flashback-" + s_doMusicPlay);
                }
                else
                {
                    if (DarkTonic.MasterAudio.MasterAudio.SoundGroupExists("newMusic-" + s_doMusicPlay))
                        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("newMusic-" + s_doMusicPlay);
                }

                GameDebugLog("[Game][Audio]starting music flashback-" + s_doMusicPlay);
				// These three ids set m_stopLoopingMusic. handleState reads that flag to stop the
				// music when the state leaves kStateCutscene.
				if (s_doMusicPlay == 2 || s_doMusicPlay == 20 || s_doMusicPlay == 22)
				{
					m_stopLoopingMusic = true;
				}
				else
				{
					m_stopLoopingMusic = false;
				}
			}
			s_doMusicPlay = -1;
		}
	}

    /// <summary>
    /// Builds the sound group name from the mode prefix and the id, for example 12 becomes
    /// "Flashback_sfx12" in classic mode. A missing group is skipped quietly in classic mode and
    /// logged as an error in modern mode.
    /// </summary>
    public void playSoundId(int sndId)
    {
        if (m_classicSoundMode)
        {
            if (DarkTonic.MasterAudio.MasterAudio.SoundGroupExists("Flashback_sfx" + sndId))
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Flashback_sfx" + sndId);
            }
        }
        else
        {
            if (DarkTonic.MasterAudio.MasterAudio.SoundGroupExists("Flashback_newsfx" + sndId))
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Flashback_newsfx" + sndId);
            }
            else
            {
                GameDebugLogError("NO SOUNDGROUP : Flashback_newsfx" + sndId);
            }
        }
    }

    /// <summary>
    /// During rewind the queue is kept, not cleared, so every sound requested while rewinding plays
    /// together when rewind ends.
    /// </summary>
    private void handleSoundFx()
	{
		// The list is drained and cleared in the same frame, so a sound id plays once for each
		// request.
		if (m_state != GameState.kStateRewind && s_soundToPlay.Count > 0)
		{
			foreach (int soundId in s_soundToPlay)
			{
				// Id 5 also calls vibrate before playing the sound.
				if (soundId == 5)
				{
					vibrate();
				}

                playSoundId(soundId);
			}
			s_soundToPlay.Clear();
		}
	}

    private void handleDebugEditor()
    {
    }
	
	
	void OnApplicationQuit()
    {
        // avoid running twice
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// Linear search of player_state in the given list. An empty list gives false.
    /// </summary>
    private bool playerInState(int[] stateList)
    {
        for (int i = 0; i < stateList.Length; i++)
        {
            if (stateList[i] == player_state)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Plain key forwarding is used for classic controls and outside the game state. Only modern
    /// controls in kStateGame get hold-gun handling, mouse mapping and the space filter.
    /// </summary>
    void sendRewiredInputs()
    {
        if (player != null)
        {
            // Classic controls send every action's press and release edges unchanged.
            if (m_classicControls)
            {
                sendRewiredInputsClassic();
                return;
            }

            if (m_state != GameState.kStateGame)
            {
                sendRewiredInputsClassic();
                return;
            }

            // Pressing Gun turns hold-gun mode on, and pressing kSpace turns it off. When both go
            // down in the same frame, Gun wins.
            if (player.GetButtonDown("Gun"))
            {
                m_holdGunMode = true;

				GameDebugLog("[Game][Input]Gun Mode On");
            }
            else if (player.GetButtonDown("kSpace") )
            {
                m_holdGunMode = false;
				
				GameDebugLog("[Game][Input]Gun Mode Off");	
			}

            // A Gun press or release is stored with the player state of that moment. kSpace is
            // then held down every frame until the engine reports a different player state, which
            // ends the action.
            if (m_holdGunMode && m_state == GameState.kStateGame)
            {

                bool gunButtonPressed = player.GetButton("Gun");

                // With no action pending and no Gun edge, kSpace is sent as released, which is how
                // a completed action lets go of the key. For example, press Gun in state 437,
                // kSpace 1 until the state changes, then kSpace 0.
                if (m_gunAction == false)
                {
                    if (player.GetButtonDown("Gun"))
                    {
                        m_gunState = player_state;
                        m_gunAction = true;
                        m_GunDown = true;
                    }
                    else if (player.GetButtonUp("Gun"))
                    {
                        m_gunAction = true;
                        m_gunState = player_state;
                        m_GunDown = false;
                    }
                    else
                    {
						doSendKey( (int)gameKeys.kSpace, 0 );
                    }
                }

                // Once started, an action keeps sending kSpace until the player state moves away
                // from the stored one.
                if (m_gunAction)
                {
                    if (m_GunDown)
                    {
                        // Drawing the gun is delayed while player_state is in m_RunStates. The
                        // action stays pending and is tried again each frame until the run ends.
                        if (!playerInState(m_RunStates))
                        {
							doSendKey( (int)gameKeys.kSpace, 1 );

                            if (player_state != m_gunState )
                            {
                                m_gunAction = false;
                            }
							GameDebugLog("[Game][Input] Gun out - state "+player_state);
                        }
                    }
                    else
                    {
						doSendKey( (int)gameKeys.kSpace, 1 );

                        if (player_state != m_gunState)
                        {
                            m_gunAction = false;
                        }
						GameDebugLog("[Game][Input] Gun In - state "+player_state);
                    }

                    
                }
            }

            //----------------------------
            // for handling the mouse stuff
            if (!m_joystickIsInUse)
            {
				// Mouse mapping applies only when a gamepad is not the active controller: the
				// right button is forwarded as kShift and the middle button as kEnter.
				if(Input.GetMouseButtonDown(1))
				{
							doSendKey( (int)gameKeys.kShift, 1 );
				}else if(Input.GetMouseButtonUp(1))
				{
					doSendKey( (int)gameKeys.kShift, 0 );
				}

				if(Input.GetMouseButtonDown(2))
				{
                    doSendKey((int)gameKeys.kEnter, 1);
				}else if(Input.GetMouseButtonUp(2))
				{
					doSendKey((int)gameKeys.kEnter, 0);
				}

                // A scroll-wheel movement of at least m_wheelGunThreshold in either direction
                // presses kSpace. After m_TimeBeforeGunRestart seconds, 1.5 by default, kSpace is
                // released and the wheel is read again.
                if(!m_gunInProgress)
                {
	                m_mouseWheelAxis = Mathf.Abs(Input.GetAxis("Mouse ScrollWheel"));
		            if (m_mouseWheelAxis >= m_wheelGunThreshold)
					{
                        doSendKey((int)gameKeys.kSpace, 1);
		                m_gunInProgress = true;
		                m_delayBeforeGunRestart = Time.realtimeSinceStartup;
					}
                }else if(m_delayBeforeGunRestart+m_TimeBeforeGunRestart < Time.realtimeSinceStartup)
                {
	                m_wheelGlobal = 0.0f;
	                m_gunInProgress = false;
                    doSendKey((int)gameKeys.kSpace, 0);
                }
            }
            //----------------------------

			for (int i = 0; i < RewiredEventList.Length; i++)
			{
                // Ignore the gun button while hold gun mode handles it in its own block
                if (i == (int)gameKeys.kSpace && !m_holdGunMode || i != (int)gameKeys.kSpace)
                {
                    // Only press and release edges are sent. doSendKey records each value, so a
                    // key stays at its last sent value until its next edge.
                    if (player.GetButtonDown(RewiredEventList[i]))
                    {
                        doSendKey(i, 1);
                    }
                    else if (player.GetButtonUp(RewiredEventList[i]))
                    {
                        doSendKey(i, 0);
                    }
                }
				
			}
		}
	}

    void evaluateGunState()
    {
        // test if gun is out
        if(
            player_state == 51 ||   // jump back
            player_state == 437 ||  // in (standing)
            player_state == 897 ||  // walk shoot
            player_state == 787 ||  // shoot able falling
            player_state == 795 ||  // shoot able idle
            player_state == 74 || // idle during fall
            player_state == 75 ||   // idle during fall
            player_state == 897 ||  // walk + shoot
            player_state == 877 ||  // shoot
            player_state == 821     // shoot (crouch)
           )
        {
            m_gunIsOut = true;
        }

        // The gun counts as ready to fire only when it is out and the state is 821 or 877.
        // Crouching is tracked separately, from states 821 and 797.
        m_gunReadyToFire = (m_gunIsOut && (player_state == 821 || player_state == 877));
        m_isInCrouch = (player_state == 821 || player_state == 797);

        // Operator precedence groups the state 13 test with its m_previousPlayerState check, so
        // state 13 puts the gun away only when the previous state was not 670.
        if(
           player_state == 869 ||   // end shoot
           player_state == 815 ||   /// end dead
           player_state == 13 && (m_previousPlayerState != 670) ||    // idle jump
           player_state == 664 ||   // initial position
           player_state == 747 ||    // idle lying
           player_state == 670 ||  // idle in air
           player_state == 124 ||   // coming back up from fake collapse
           player_state == 860     // put weapon away
           )
        {
            if(player_state == 13 && m_gunIsOut)
                Debug.LogWarning("Idle State 13 detected while gun is out. This should not happen ! please check CollisionGrid.evaluateState");
            
            m_gunIsOut = false;
        }
    }

    /// <summary>
    /// Forwards only the press and release edges of each of the nine actions, using each action's
    /// list position as the key code.
    /// </summary>
    void sendRewiredInputsClassic()
    {
        if (player != null)
        {
            for (int i = 0; i < RewiredEventList.Length; i++)
            {
                if (player.GetButtonDown(RewiredEventList[i]))
                {
                    doSendKey(i, 1);
                }
                else if (player.GetButtonUp(RewiredEventList[i]))
                {
                    doSendKey(i, 0);
                }
            }
        }
    }

    /// <summary>
    /// Stores the value in m_keyInputTable before calling the engine. key must stay below the
    /// table's 20 slots, or the store throws and nothing is sent.
    /// </summary>
    public void doSendKey(int key,int val)
    {
        m_keyInputTable[key] = val;
        SendKey( key, val );
    }

    /// <summary>
    /// Sends a release for all nine keys whenever a player exists. It also resets the wheel state,
    /// so a wheel gun press cut off here starts fresh later.
    /// </summary>
    void clearRewiredInputs()
    {
        if (player != null)
        {
            for (int i = 0; i < RewiredEventList.Length; i++)
            {
                doSendKey(i, 0);
            }
        }

        // Resetting m_gunInProgress lets the next wheel movement press kSpace at once, without
        // waiting for the restart delay.
        m_wheelStarted = false;
        m_gunInProgress = false;
    }

    void sendKeysToEngine()
    {
    }

    public bool axis_Up = false;
    public bool axis_Down = false;
    public bool axis_Right = false;
    public bool axis_Left = false;
    public float axisV = 0.0f;

	// joystick move callbacks
	public void AxisUp()
	{
		// These axis callbacks only write a verbose log line and send nothing to the engine.
		GameDebugLog("AxisUp");
	}

	public void AxisDown()
	{
		GameDebugLog("AxisDown");
	}

	public void AxisLeft()
	{
		GameDebugLog("AxisLeft");
	}

	public void AxisRight()
	{
		GameDebugLog("AxisRight");
	}

    /// <summary>
    /// State of the hold-gun action in sendRewiredInputs: whether one is pending, the player state
    /// it started in, and whether it was a press or a release. exitRewindState clears m_gunAction.
    /// </summary>
    public bool m_gunAction = false;
    public int m_gunState = 0;
    public bool m_GunDown = false;

    private int[] m_GunStates = new int[] { 758, 778, 797, 821, 848, 877, 904, 873 };
    /// <summary>
    /// Player states that hold off drawing the gun in hold-gun mode. The order does not matter
    /// because playerInState only tests membership.
    /// </summary>
    private int[] m_RunStates = new int[] { 225, 172, 190, 208, 350, 621, 625, 632, 639, 629, 648, 677, 441, 445, 583, 588, 596, 599, 542, 545, 550, 555, 560 };

    /// <summary>
    /// The last value sent for each key code. Only codes 0 to 8 are written by the code here.
    /// </summary>
    private int[] m_keyInputTable = new int[20];

    private bool m_leftRestore = false;
    private bool m_rightRestore = false;
    private bool m_ActionRestore = false;

    public float m_horizontal = 0.0f;
    /// <summary>
    /// When true, sendRewiredInputs sends plain edges and skips hold-gun and mouse handling.
    /// </summary>
    public bool m_classicControls = false; // prise sur le toggle du hold.
    /// <summary>
    /// On by default. kSpace turns it off and Gun turns it back on, in sendRewiredInputs.
    /// </summary>
    public bool m_holdGunMode = true;

    private bool m_wheelStarted = false;
    private bool m_gunStateRecord = false;
    /// <summary>
    /// Seconds a wheel-triggered kSpace press is held before it is released.
    /// </summary>
    public float m_TimeBeforeGunRestart = 1.5f;
    private bool m_gunInProgress = false;
    private float m_delayBeforeGunRestart = 0.0f;

    private float m_wheelGlobal = 0.0f;
    /// <summary>
    /// The smallest scroll-wheel movement, in either direction, that triggers a gun press.
    /// </summary>
    public float m_wheelGunThreshold = 0.5f;
	//----------------------------	

    public bool m_gunIsOut = false;
    private bool m_gunReadyToFire = false;
    private bool m_isInCrouch = false;
    /// <summary>
    /// queryPlayerStates copies player_state here before reading the new one, so it holds the
    /// previous frame's player state.
    /// </summary>
    int m_previousPlayerState = -1; // to keep track of what the player was doing
    public float m_mouseWheelAxis = 0.0f;

    private bool m_enteredZone = false;
    /// <summary>
    /// Counts down after a child window of the control mapper closes. While it is above zero,
    /// Cancel does not close the mapper.
    /// </summary>
    public float m_BackDelay;
    /// <summary>
    /// Requires a full release before each press that advances a dialog, so a button held from the
    /// previous page does not skip ahead.
    /// </summary>
    public bool m_dialogCanPass = false;

    private int m_lastRoom = -1;

    /// <summary>
    /// Runs once per Update. It reads the engine's state, runs the change-of-state steps, then does
    /// the per-state work: screen scale, dialog, collision and player polling, HUD, rewind effects
    /// and menu Cancel.
    /// </summary>
    void handleState()
    {
        //-------------------
        GameState tState=(GameState)GetGameState(0);

        // The transition steps run only on a change. Those before the assignment still see the old
        // m_state, and enterRewindState runs after it.
        if (m_state != tState)
        {
            // Leaving a cutscene whose music was marked as non-looping stops the music bus.
            if (m_state == GameState.kStateCutscene && m_stopLoopingMusic)
            {
                s_doStopMusic = true;
            }

            
            // Leaving rewind restores the gun, touch grid and TV effect state before the new state
            // takes over.
            if (m_state == GameState.kStateRewind)
            {
                exitRewindState();
            }

            // Entering story texts starts the engine's current dialog. The pass flag is cleared so
            // the button that led here must be released first.
            if(tState == GameState.kStateStoryTexts)
            {
                int val = GetDialogText();
                m_dialogManager.StartDialog(val);
                m_dialogCanPass = false;

                
            }

            
            // Music stops when leaving the menu and when entering rewind or game over.
            if (m_state == GameState.kStateMenu  || tState == GameState.kStateRewind  || tState == GameState.kStateGameOver)
            {
                s_doStopMusic = true;
            }

            // The cutscene text display is cleared both on entering and on leaving a cutscene, so
            // text never carries across.
            if (m_state == GameState.kStateCutscene ||
                tState == GameState.kStateCutscene)
            {
                    m_cineTextDisplayManager.Reset();
            }

            if(tState == GameState.kStateCutscene)
            {
                int cutsceneID = GetCurrentCutsceneID();

                // && binds tighter than ||, so the buttons show for ids 37 to 42 inclusive and for
                // 59. For example, 40 shows them and 43 hides them.
                if( cutsceneID >= 37 &&
                    cutsceneID <= 42   ||
                    cutsceneID == 59
                    )
                {
                    m_uiCineNextButton_IOS.SetActive(true);
                    m_uiCineNextButton_Android.SetActive(true);
                }
                else
                {
                    m_uiCineNextButton_IOS.SetActive(false);
                    m_uiCineNextButton_Android.SetActive(false);
                }
            }

            // continue or abort
            if (tState == GameState.kStateContinueAbort)
            {
                // The notification is opened once when the continue/abort state begins. Its
                // buttons return through UI_Button.
                m_continueORAbortNotification = UIManager.ShowNotification(m_continueOrAbortUI, 0.0f, false, ContinueOrAbortNotificationCLosed);
            }

            m_state = tState;

            GameDebugLog("[Game]State changed :" + m_state.ToString());
            
            // Called after m_state is updated, so the rewind value is recorded as the baseline and
            // no effect shows until that value changes.
            if (m_state == GameState.kStateRewind)
            {
                enterRewindState();
            }
        }
		//-------------
        if (m_state == GameState.kStateCutscene ||
            m_state == GameState.kStateContinueAbort ||
            m_state == GameState.kStateGameOver)
        {
            // The scale is set on every frame, not only on a state change, so the scale always
            // matches the current state.
            transform.localScale = m_scaleCutscene;
        }else
        {
            transform.localScale = m_scaleNormal;
        }

        // handling message Display logic 
        if (m_state == GameState.kStateStoryTexts) 
        {
            // A press only counts after a frame with every dialog button up. Each counted press
            // advances the dialog once, and when advance reports the end, the engine's dialog text
            // is set to -1.
            if ( DialogButtonIsUp())
            {
                m_dialogCanPass = true;
            }
         
            // Clearing the flag after each press means a held button advances at most one page.
            if(m_dialogCanPass && DialogButtonIsDown())
            {
                if (m_dialogManager.advance())
                {
                    SetDialogText(-1);
                }

                m_dialogCanPass = false;
            }
        }

		//----------------------------

        if (m_state == GameState.kStateGame || m_state == GameState.kStateRewind)
        {
            // In grid mode the current room's collision data is fetched and passed to
            // CollisionGrid every frame. If the fetch fails, the grid and m_lastRoom are left
            // unchanged.
            if (!m_classicTouchInput)
            {
                byte[] data = GetRoomCollisionBuffer(player_room);
                if (data != null)
                {
                    if (CollisionGrid.Instance)
                    {
                        CollisionGrid.Instance.RefreshDisplay(data);
                    }
                    m_lastRoom = player_room;
                }
            }
            // Polled in the game and rewind states, so player data is not updated in cutscenes or
            // menus.
            queryPlayerStates();
            // Level Max Check
            if(s_doRecordLevelMax && m_state == GameState.kStateGame)
            {
                // Applies a level recorded by the CHANGELEVEL command, now that play has resumed,
                // and clears the request.
                setLevelMaxOnCurrentDifficulty(s_recordLevelMax);

                s_doRecordLevelMax = false;
            }
        }

        // hud stuff
        if (m_state == GameState.kStateGame || m_state == GameState.kStateInventory)
        {
			// HUD slots are redrawn only in the game and inventory states. A change that arrives
			// in another state stays dirty and is drawn on the next frame in one of them.
			if (m_type0_dirty)
            {
				m_iconText.drawText(m_type0_string);
				m_type0_dirty = false;
            }

            if (m_type1_dirty)
            {
				m_ScoreText.drawText(m_type1_string);
				// The value text is redrawn only when the engine flagged a value. Otherwise the
				// previous value text is left on screen.
				if (m_type1_hasValue > 0)
				{
					m_ScoreValueText.drawText(m_type1_value.ToString());
				}
                m_type1_dirty = false;
            }
            
            if (m_type2_dirty)
            {
				m_InventoryText.drawText(m_type2_string);
                if (m_type2_hasValue > 0)
                {
                    m_InventoryValueText.drawText(m_type2_value.ToString());
                }
                m_type2_dirty = false;
            }
        }

        // The rewind effects run after the player poll, once per frame while rewinding.
        if (m_state == GameState.kStateRewind) 
        {
            handleRewindState();
        }

        if (m_state == GameState.kStateMenu || m_state == GameState.kStateConfigurationPanel)
        {
            // Cancel is ignored while the abort confirmation is open. With the control mapper
            // open, Cancel closes it and sends Back; otherwise it sends Back to the menu.
            if (m_abortNotification == null && player.GetButtonDown("Cancel"))
            {
                GameDebugLog("CANCEL BUTTON ");
                if (m_controlMapperOpened)
                {

                        // The mapper closes only when no child window is open and the back delay
                        // has run out, so the Cancel that closed a child window does not also
                        // close the mapper.
                        if (!m_controlMapper.m_isChildOpened && m_BackDelay <= 0.0f )
                        {
                            m_controlMapper.Close(true);
                            UIManager.SendButtonClick("Back");
                            m_controlMapperOpened = false;
                        }
                   
                }else
                {
                    UIManager.SendButtonClick("Back");
                }
            }

            // The delay is held at 0.5 s while a child is open and counts down once it closes. For
            // example, a Cancel 0.3 s after the child closes is ignored.
            if(m_controlMapperOpened)
            {
                if(m_controlMapper.m_isChildOpened)
                {
                    m_BackDelay = 0.5f;
                }else
                {
                    if(m_BackDelay >= 0.0f )
                    {
                        m_BackDelay -=  Time.deltaTime;

                        if(m_BackDelay < 0.0f)
                            m_BackDelay = 0.0f;
                    }
                }
            }
                
        }
    }

    /// <summary>
    /// Reads the object the player is over, whether the player is on a lift, and the player's
    /// location and state. If the player is over nothing, the three pge fields are zeroed.
    /// </summary>
    public void queryPlayerStates()
    {
        int pgeType, pgeIcon,pgeId;
        if (GetPlayerPgeOver(out pgeType, out pgeIcon,out pgeId))
        {
            player_pgeType = pgeType;
            player_pgeIcon = pgeIcon;
            player_pgeId = pgeId;
        }
        else
        {
            player_pgeType = 0;
            player_pgeIcon = 0;
            player_pgeId = 0;
        }
        player_isOnLift = GetPlayerIsOnLift();

        // Must come before GetPlayerLocation overwrites player_state, so the previous state stays
        // available.
        m_previousPlayerState = player_state;

        GetPlayerLocation(out player_x, out player_y, out player_room, out player_currentInventoryObject, out player_objectType,
			out player_state,out player_life ,out player_facingDir);
        // The name and life are looked up for the object id the engine reports. getPgeName gives
        // null for ids outside 0 to 254.
        player_inventoryName = getPgeName(player_currentInventoryObject);
        player_inventoryLife = getPgeLife(player_currentInventoryObject);
    }

    public void setLevelMaxOnCurrentDifficulty(int levelMax,int forcedDifficulty=-1)
    {
        int currentDifficulty;
        // A forcedDifficulty of -1 uses the engine's current difficulty. checkOneSlot passes a
        // save's difficulty instead, which can differ from the current one.
        if (forcedDifficulty < 0)
        {
            currentDifficulty = GetGameDifficulty();
        }else
        {
            currentDifficulty = forcedDifficulty;
        }
        // Raises the level of every difficulty up to the given one, never lowering it. For example,
        // Normal updates Easy and Normal, and Difficult updates all three.
        for (int i = 0; i<=(int)currentDifficulty ; i++)
        {
            switch (i)
            {
                case (int)OptionsManager.DifficultyLevels.Easy:
                    Singleton<OptionsManager>.Instance.SetKey("Level_Max_Easy", Mathf.Max(levelMax, Singleton<OptionsManager>.Instance.GetKey<int>("Level_Max_Easy")));
                    break;
                case (int)OptionsManager.DifficultyLevels.Normal:
                    Singleton<OptionsManager>.Instance.SetKey("Level_Max_Normal", Mathf.Max(levelMax, Singleton<OptionsManager>.Instance.GetKey<int>("Level_Max_Normal")));
                    break;
                case (int)OptionsManager.DifficultyLevels.Difficult:
                    Singleton<OptionsManager>.Instance.SetKey("Level_Max_Hard", Mathf.Max(levelMax, Singleton<OptionsManager>.Instance.GetKey<int>("Level_Max_Hard")));
                    break;
            }
        }
    }

	/// <summary>
	/// Classic mode needs backspace, shift, space and both mouse buttons all up. Grid mode reads
	/// only CollisionGrid's forced-action flag.
	/// </summary>
	public bool DialogButtonIsUp()
	{
		bool pressed = false;
		
		if (m_classicTouchInput)
		{
			// Any of these actions being held means "not up", so a dialog cannot advance until
			// every one of them is released.
			pressed = !player.GetButton(RewiredEventList[(int)gameKeys.kBackspace]) &&
				!player.GetButton(RewiredEventList[(int)gameKeys.kShift]) &&
				!player.GetButton(RewiredEventList[(int)gameKeys.kSpace]);
			
			
			pressed = pressed && !Input.GetMouseButton(0)  && 
						   !Input.GetMouseButton(1);
		}
		else
		{
            pressed = !CollisionGrid.Instance.m_forcedAction;
		}
		
		return pressed;
	}
	
	/// <summary>
	/// The opposite test: any one of the same inputs being held counts as down, or the grid's
	/// forced action in grid mode.
	/// </summary>
	public bool DialogButtonIsDown()
	{
		bool pressed = false;
		
		if (m_classicTouchInput)
		{
			pressed = player.GetButton(RewiredEventList[(int)gameKeys.kBackspace]) ||
				player.GetButton(RewiredEventList[(int)gameKeys.kShift]) ||
				player.GetButton(RewiredEventList[(int)gameKeys.kSpace]);
			
			
			pressed = pressed || Input.GetMouseButton(0) || 
						   Input.GetMouseButton(1);
		}
		else
		{
            pressed = CollisionGrid.Instance.m_forcedAction;
		}
		
		return pressed;
	}
    //

    int m_lastRewindIndex = 0;
    /// <summary>
    /// m_rewindEffect marks that the TV effect was taken over for rewind. m_tvEffectWasEnabled
    /// records whether the effect was on before that.
    /// </summary>
    bool m_rewindEffect = false;
    bool m_tvEffectWasEnabled = false;

    OLDTVScreen m_oldTvScreen = null;

    /// <summary>
    /// Stores the rewind position when rewind starts, so handleRewindState only begins the static
    /// effect once that position moves.
    /// </summary>
    void enterRewindState()
    {
        m_lastRewindIndex = GetRewindValue();
    }

    /// <summary>
    /// Cancels any pending hold-gun action, resets held grid inputs, and restores the TV effect's
    /// saved values only if rewind actually changed them.
    /// </summary>
    void exitRewindState()
    {
        m_gunAction = false;

        if (!m_classicTouchInput && CollisionGrid.Instance != null)
        {
            CollisionGrid.Instance.resetAll();
        }

        // TV Effect
        if (m_rewindEffect)
        {
            // The effect's enabled state comes from the Graphics_Noise option, not from the state
            // recorded when rewind began.
            m_oldTvScreen.chromaticAberrationMagnetude = m_tvChromaticAberation;
            m_oldTvScreen.noiseMagnetude = m_tvNoise;
            m_oldTvScreen.staticMagnetude = 0.0f;
            m_oldTvScreen.enabled = Singleton<OptionsManager>.Instance.GetKey<bool>("Graphics_Noise");
            m_rewindEffect = false;
            m_lastRewindIndex = -1;
        }
    }

    /// <summary>
    /// Fills the bar with value divided by max, for example 300 of 600 gives 0.5. The static effect
    /// shows only on frames where the value moves.
    /// </summary>
    void handleRewindState()
    {
        if (m_rewindSlider != null)
        {

            int rewindValue = GetRewindValue();
            int rewindMax = GetRewindMax();
            // Both values are cast to float before dividing, so the ratio is not truncated to 0 or
            // 1.
            float rewindRatio = (float)rewindValue / (float)rewindMax;

            m_rewindSlider.fillAmount = rewindRatio;

            // The effect is driven by change between frames, so holding still in rewind turns the
            // static off.
            if (rewindValue != m_lastRewindIndex)
            {
                // A rising value counts as forward. The first movement takes over the TV effect:
                // if it was off, it is turned on with its chromatic aberration and noise set to
                // zero, so only the static shows.
                bool forward = rewindValue > m_lastRewindIndex;

                if (!m_rewindEffect)
                {
                    m_tvEffectWasEnabled = m_oldTvScreen.enabled;

                    // The aberration and noise values are only zeroed when the effect was off, so
                    // a player who already had the effect keeps those values during rewind.
                    if (!m_tvEffectWasEnabled)
                    {
                        m_oldTvScreen.chromaticAberrationMagnetude = 0.0f;
                        m_oldTvScreen.noiseMagnetude = 0.0f;
                        m_oldTvScreen.enabled = true;
                    }
                    m_rewindEffect = true;
                }

                // Rewinding backwards scrolls the static band down by the frame time and wraps at
                // 1. For example, 0.98 + 0.033 = 1.013 becomes 0.013.
                if (!forward)
                {
                    m_oldTvScreen.staticMagnetude = 0.05f;
                    float v = m_oldTvScreen.staticVertical + Time.deltaTime;
                    // Subtracting 1 keeps the band position within 0 to 1. The forward branch
                    // mirrors this by adding 1 below 0.
                    if (v > 1.0f)
                        v -= 1.0f;

                    m_oldTvScreen.staticVertical = v;
                }
                else
                {
                    m_oldTvScreen.staticMagnetude = 0.05f;
                    float v = m_oldTvScreen.staticVertical - Time.deltaTime;
                    if (v < 0.0f)
                        v += 1.0f;

                    m_oldTvScreen.staticVertical = v;
                }
            }
            else
            {
                // No movement this frame turns the static off but keeps the effect taken over
                // until exitRewindState.
                m_oldTvScreen.staticMagnetude = 0.0f;
            }
            m_lastRewindIndex = rewindValue;
        }
    }

    /// <summary>
    /// Creates the engine's render target and shows either it or a doubled render texture on this
    /// object's material. For example, with the filter on, the source is 512x448 and the scaled
    /// texture is 512x448 too.
    /// </summary>
    void CreateTextureAndPassToPlugin()
    {
        // Create a texture
        int width = (int)256;
        int height = (int)224;
        // The filter doubles the source texture size, so with it on the engine draws 512x448
        // instead of 256x224.
        int mod = 1;

        if (m_useFilter)
        {
            mod = 2;
        }
        // ARGB32 without mipmaps gives the engine plain pixel storage. The native pointer is read
        // after Apply, once the GPU has the texture.
        Texture2D tex = new Texture2D(width * mod, height * mod, TextureFormat.ARGB32, false);
        // Set point filtering just so we can see the pixels clearly
        tex.filterMode = FilterMode.Point;
        // Call Apply() so it's actually uploaded to the GPU
        tex.Apply();

        m_textureSource = tex;

        // The scaled render texture is always twice the base 256x224 size, whatever m_useFilter
        // is.
        if (m_useShader)
        {
            int renderModScale = 2;
            m_textureScaled = new RenderTexture(width * renderModScale, height * renderModScale, 0, RenderTextureFormat.ARGB32);
            GetComponent<Renderer>().material.mainTexture = m_textureScaled;

            if (m_secondMaterial != null)
            {
                m_secondMaterial.mainTexture = m_textureScaled;
            }
        }
        else
        {
            GetComponent<Renderer>().material.mainTexture = m_textureSource;

            if (m_secondMaterial != null)
            {
                m_secondMaterial.mainTexture = m_textureSource;
            }
        }

        // Pass texture pointer to the plugin
        SetTextureFromUnity(tex.GetNativeTexturePtr(), tex.width, tex.height);
        // The engine receives the source texture, never the scaled render texture.
        GameDebugLog("[Game]texture passed " + tex.name);
    }
    /// <summary>
    /// Only swaps which texture the materials show. Neither texture is created here, so the shader
    /// texture must already exist from start.
    /// </summary>
    public void setupShaderMode(bool bShaderOn)
    {
        m_useShader = bShaderOn;
        if (m_useShader)
        {
            GetComponent<Renderer>().material.mainTexture = m_textureScaled;
            if (m_secondMaterial != null)
            {
                m_secondMaterial.mainTexture = m_textureScaled;
            }
        }
        else
        {
            GetComponent<Renderer>().material.mainTexture = m_textureSource;

            if (m_secondMaterial != null)
            {
                m_secondMaterial.mainTexture = m_textureSource;
            }
        }
    }

    //-----------------------------------
    private void FixedUpdate()
    {
        // FixedUpdate moves a float frame counter forward. m_fframe is its whole-number part, and
        // each increase lets CallPluginAtEndOfFrames issue one engine frame, so steps below 1 slow
        // the engine.
        if (m_logoIsPlaying)
            return;

        // a mettre pour les notifications level / options
        if (m_lockForNotification)
        {
            // Stopping the counter here also stops engine rendering while a notification holds the
            // game.
            return;
        }

        if (m_state == GameState.kStateCutscene)
        {
            int cutsceneID = GetCurrentCutsceneID();

            // Runs on every fixed step of a cutscene, so a preview cutscene is marked as seen as
            // soon as it starts playing.
            checkAndRegisterViewedCutscene(cutsceneID);
            // In classic sound mode without credits, some cutscene ids advance by less than one
            // per step. For example, +0.5 per fixed step gives one engine frame every two steps.
            if (m_classicSoundMode && !m_creditsIsPlaying)
            {
                if (cutsceneID == 57 || cutsceneID == 47)
                {
                    m_uframe += 0.75f;
                }else if(cutsceneID == 0 || cutsceneID == 21)
                {
                    m_uframe += 0.5f;
                }else if(cutsceneID == 53)
                {
                    m_uframe += 0.65f;
                }else if(cutsceneID == 14 || cutsceneID == 48)
				{
					m_uframe += 0.8f;
				}
				else
                {
                    m_uframe += m_cineSkipMod;
                }
            }
            else
            {
                m_uframe += m_cineSkipMod;
            }
            // Credits set the cutscene speed to 12 in classic sound mode. Every other case uses
            // 15.
            if (m_creditsIsPlaying)
            {
                if (m_classicSoundMode)
                {
                    SetCutsceneSpeed(12);
                }
                else
                {
                    SetCutsceneSpeed(15);
                }
            }
            else
            {
                SetCutsceneSpeed(15);
            }
        }
        else
        {
            m_uframe++;
            SetCutsceneSpeed(15);
        }

        // Truncated, so for example m_uframe 10.75 gives frame 10.
        m_fframe = (uint)m_uframe;
    }

    /// <summary>
    /// Increment per fixed step in cutscenes that have no pacing of their own: above 1 speeds
    /// cutscenes up, below 1 slows them down.
    /// </summary>
    public float m_cineSkipMod = 1.0f;

    /// <summary>
    /// The whole-number frame count that CallPluginAtEndOfFrames compares against.
    /// </summary>
    public uint m_fframe = 0;
    /// <summary>
    /// The fractional counter, which allows step sizes below one frame.
    /// </summary>
    private float m_uframe = 0;

    /// <summary>
    /// Set each engine frame of a cutscene from the engine's text-lock flag, before the cutscene
    /// text display is updated.
    /// </summary>
    public bool m_cineTextWasLocked = false;


    /// <summary>
    /// Runs for as long as this object lives. It waits at the end of each frame until the frame
    /// counter moves past the last one handled and no logo is playing, then renders one engine
    /// frame.
    /// </summary>
    IEnumerator CallPluginAtEndOfFrames()
    {
        // Starts from the current count, so the first render event waits for the first increase.
        uint currentFrame = m_fframe;

        while (true)
        {
            // If several fixed steps pass in one frame, only one event is issued. For example, the
            // count going from 10 to 12 triggers one render, and currentFrame jumps to 12.
            while (m_fframe <= currentFrame || m_logoIsPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            // Takes the newest count, so missed steps are skipped instead of rendered later.
            currentFrame = m_fframe;

            // pass inputs
            sendKeysToEngine();
            // Issue a plugin event with arbitrary integer identifier.
            // The plugin can distinguish between different
            // things it needs to do based on this ID.
            // For our simple plugin, it does not matter which ID we pass here.
            GL.IssuePluginEvent(GetRenderEventFunc(), 1);
            // The upscaling effect runs right after the engine's render event in the same frame,
            // so the scaled texture matches the new engine frame.
            if (m_useShader)
            {
                GetComponent<XbrImageEffect>().renderImage(m_textureSource, m_textureScaled);
            }

            // The text display is only updated per engine frame during cutscenes, keeping it in
            // step with the engine's animation.
            if (m_state == GameState.kStateCutscene && m_cineTextDisplayManager)
            {
                m_cineTextWasLocked = IsCineTextLocked();
                m_cineTextDisplayManager.ManualUpdate();
            }
        }
    }
    
    /// <summary>
    /// Sends the level number straight to the engine.
    /// </summary>
    public void SetLevel(int level)
    {
        SetGameLevel(level);
    }

    /// <summary>
    /// Reads the old difficulty before setting the new one, then refills the rewind budget only on
    /// certain changes. Moving to Easy never refills it.
    /// </summary>
    public void SetDifficulty(int difficulty)
    {
		GameDebugLog("[Game] Game difficulty = " + difficulty);
		// Must be read before SetGameDifficulty, or the old and new values would always be equal.
		int currentDifficulty = getDifficultyLevel();
        SetGameDifficulty(difficulty);

        // BEGIN SET PLAGE OF REWIND best guess
        if (currentDifficulty != difficulty)
        {
            // Easy to Normal refills with the Normal value, and Easy or Normal to Difficult with
            // the Difficult value. For example, Easy to Difficult sets m_rewindFrameMax_Difficult.
            if (currentDifficulty == (int)OptionsManager.DifficultyLevels.Easy)
            {
                if (difficulty == (int)OptionsManager.DifficultyLevels.Normal)
                    SetRewindRemainingFrames(m_rewindFrameMax_Normal);
                else if (difficulty == (int)OptionsManager.DifficultyLevels.Difficult)
                    SetRewindRemainingFrames(m_rewindFrameMax_Difficult);

            }
            else if (currentDifficulty == (int)OptionsManager.DifficultyLevels.Normal)
            {
                if (difficulty == (int)OptionsManager.DifficultyLevels.Difficult)
                    SetRewindRemainingFrames(m_rewindFrameMax_Difficult);
            }
            else if (currentDifficulty == (int)OptionsManager.DifficultyLevels.Difficult)
            {
                if (difficulty == (int)OptionsManager.DifficultyLevels.Normal)
                    SetRewindRemainingFrames(m_rewindFrameMax_Normal);
            }

        }
        // END SET PLAGE OF REWIND best guess

    }

    /// <summary>
    /// Logs the change and sends the enabled flag straight to the engine.
    /// </summary>
    public void SetRewindMode(bool enabled)
    {
        Debug.LogWarning("Rewind mode set to "+enabled);
        EnableRewindMode(enabled);

    }

    /// <summary>
    /// Keeps the TutorialManager on this GameObject and this class's own flag in step.
    /// </summary>
    public void SetTutorialMode(bool enabled)
    {
        gameObject.GetComponent<TutorialManager>().m_active = enabled;
        m_tutorialIsEnabled = enabled;
    }

    /// <summary>
    /// The mapper is only looked up here. openControlMapper does nothing until this has run with
    /// m_controlmapperObject assigned.
    /// </summary>
    public void activateControlMapper()
    {
        if (m_controlmapperObject != null)
        {
            m_controlMapper = m_controlmapperObject.GetComponent<ControlMapper>();
        }
  	}

	/// <summary>
	/// Sets m_controlMapperOpened, so Cancel in the menu closes the mapper instead of going back.
	/// </summary>
	public void openControlMapper()
	{
		if (m_controlMapper != null)
		{
			m_controlMapper.Open();
			m_controlMapperOpened = true;
		}
	}

    /// <summary>
    /// Opens the start-level confirmation only when no UINotification exists, and only once per
    /// selection. The selected UI element is kept so it can be selected again later.
    /// </summary>
    private void openChangeLevelNotification()
    {
        // An existing notification of any kind blocks this one, so a second level button press
        // while a dialog is up does nothing.
        if(FindObjectOfType<UINotification>() == null)
        {
            m_currentlySelectedGameObject = UIManager.lastSelectedGameObject;

            if (m_currentlySelectedGameObject != null)
            {
                GameDebugLog("[Game] Recording " + m_currentlySelectedGameObject.name);
            }

            if (m_changeLevelNotification == null)
            {
                // m_changeLevelId indexes levelNameString, so it must be 0 to 6 when this runs.
                string title = LocalizationManager.GetTranslation("START LEVEL") + "\n\"" + LocalizationManager.GetTranslation(levelNameString[m_changeLevelId]) + "\"";

                GameDebugLog("[Game] Title :" + title);

                m_changeLevelNotification = UIManager.ShowNotification(m_changeLevelUI, 0.0f, false, title, AbortNotificationCLosed);
            }

        }
    }
    /// <summary>
    /// Each notification reference is set when its notification opens and set back to null when it
    /// closes, which is how repeated opening is prevented.
    /// </summary>
    private UINotification m_changeLevelNotification;
    private UINotification m_resetProfilesNotification;
    /// <summary>
    /// The level chosen on the level page, with -1 meaning none. ButtonLevel_Continue copies it to
    /// m_debugStartLevel.
    /// </summary>
    private int m_changeLevelId = -1;

    /// <summary>
    /// Menu buttons call this with their name. Most buttons act at once, and the level, continue
    /// and difficulty buttons set resetLevel and resetProfile, which are acted on at the end.
    /// </summary>
    public void UI_Button(string buttonName)
    {

        // resetLevel restarts at the chosen or first level, and resetProfile also makes the engine
        // start a new game.
        bool resetLevel = false;
        bool resetProfile = false;

        // Profiles.

        if (buttonName == "Button_Profile1")
        {
            // The three profile buttons select profiles 0, 1 and 2, which saveGame and
            // currentProfileLoadGame use.
            m_currentProfile = 0;
            UnityEngine.Debug.LogWarning("Profile changed to "+m_currentProfile, this);
        }
        else if (buttonName == "Button_Profile2")
        {
            m_currentProfile = 1;
            UnityEngine.Debug.LogWarning("Profile changed to " + m_currentProfile, this);
        }
        else if (buttonName == "Button_Profile3")
        {
            m_currentProfile = 2;
            UnityEngine.Debug.LogWarning("Profile changed to " + m_currentProfile, this);
        }

        // Levels
        else if (buttonName == "Button_Level0")
        {
            // Each level button records its index and asks to confirm. Nothing reaches the engine
            // until ButtonLevel_Continue.
            m_changeLevelId = 0;
            openChangeLevelNotification();
        }
        else if (buttonName == "Button_Level1")
        {
            m_changeLevelId = 1;
            openChangeLevelNotification();
        }
        else if (buttonName == "Button_Level2")
        {
            m_changeLevelId = 2;
            openChangeLevelNotification();
        }
        else if (buttonName == "Button_Level3")
        {
            m_changeLevelId = 3;
            openChangeLevelNotification();
        }
        else if (buttonName == "Button_Level4")
        {
            m_changeLevelId = 4;
            openChangeLevelNotification();
        }
        else if (buttonName == "Button_Level5")
        {
            m_changeLevelId = 5;
            openChangeLevelNotification();
        }
        else if (buttonName == "Button_Level6")
        {
            m_changeLevelId = 6;
            openChangeLevelNotification();
        }

        else if (buttonName == "ButtonLevel_Continue")
        {
            // Continue expects the level notification to be open, since its reference is used
            // without a null check.
            m_changeLevelNotification.HideNotification(true);
            m_changeLevelNotification = null;

            // Hands the chosen level to the reset block below and moves the engine to its menu
            // state.
            m_debugStartLevel = m_changeLevelId;
            resetLevel = true;
            SetGameState((int)Flashback1992Game.GameState.kStateMenu);
 
            GameDebugLog("[Game] Restarting Level " + m_debugStartLevel);
        }
        else if (buttonName == "ButtonLevel_Cancel")
        {
            m_changeLevelNotification.HideNotification(true);
            m_changeLevelNotification = null;
        }

        else if (buttonName == "Button_Classic")
        {
            // Classic and Modern only write option keys. They do not change the engine's
            // difficulty.
            setupClassicMode();
        }
        else if (buttonName == "Button_Modern")
        {
            setupModernMode();
        }

        // Difficulty level
        else if (buttonName == "Button_Diff_Easy")
        {
            // A difficulty choice stores the option and restarts from the first level as a new
            // game. The engine's difficulty itself is not set here.
            Singleton<OptionsManager>.Instance.SetKey("Game_DifficultyLevel", (int)OptionsManager.DifficultyLevels.Easy);
            resetLevel = true;
            resetProfile = true;
        }
        else if (buttonName == "Button_Diff_Normal")
        {
            Singleton<OptionsManager>.Instance.SetKey("Game_DifficultyLevel", (int)OptionsManager.DifficultyLevels.Normal);
            resetLevel = true;
            resetProfile = true;
        }
        else if (buttonName == "Button_Diff_Difficult")
        {
            Singleton<OptionsManager>.Instance.SetKey("Game_DifficultyLevel", (int)OptionsManager.DifficultyLevels.Difficult);
            resetLevel = true;
            resetProfile = true;
        }

        // Quit
        else if (buttonName == "Button_ExitGame")
        {
            // Goes to the engine's title page and highlights its Quit entry. Quitting is left to
            // the engine's menu.
            SetMenuPage((int)MenuState.SCREEN_TITLE);
            SetMenuSelection((int)MenuStartItems.MENU_OPTION_ITEM_QUIT);
        }

        else if (buttonName == "Button_Resume")
        {
           // Tells the engine's configuration panel to resume.
           SetConfigPanelItem((int)ConfigItem.Resume);
        }
        // Abort Game & Continue Confirmation.
        else if (buttonName == "Button_AbortGame")
        {
            // The back button is disabled while the abort confirmation is pending.
            // AbortNotificationCLosed turns it back on.
            UIManager.DisableBackButton();

			m_currentlySelectedGameObject = UIManager.lastSelectedGameObject;

			if(m_currentlySelectedGameObject != null)
			{
				GameDebugLog("[Game] Recording "+m_currentlySelectedGameObject.name);
			}
			
            // The confirmation opens after half a second, from the coroutine.
            StartCoroutine(openAbortConfirmNotification());
        }

        else if (buttonName == "ButtonAbort_QuitSave")
        {
            GameDebugLog("[Game] ActionAbort_QuitAndSave");
            

            // The save is written before the engine is told to abort, so the profile holds the
            // state from before the abort.
            if(m_abortNotification != null)
            {
            	m_abortNotification.HideNotification(true);
                
                // Saves into the current profile using the engine's latest save buffer.
                saveGame((int)m_currentProfile);

                SetConfigPanelItem((int)ConfigItem.Abort);
            }
        }
        else if (buttonName == "ButtonAbort_Quit")
        {
            GameDebugLog("[Game] ActionAbort_Quit");

            // Quitting without saving sends Abort to the engine only while the confirmation is
            // still open.
            if (m_abortNotification)
            {
            	m_abortNotification.HideNotification(true);

				SetConfigPanelItem((int)ConfigItem.Abort);

            }
        }
        else if (buttonName == "ButtonAbort_Cancel")
        {
            GameDebugLog("[Game] ActionAbortCancel");

        }
        else if (buttonName == "ContinueAbort_Quit")
        {
            GameDebugLog("[Game] ContinueAbort_Quit");

            // Each choice hides the notification first and then tells the engine which entry was
            // picked.
            if (m_continueORAbortNotification != null)
            {
                m_continueORAbortNotification.HideNotification(true);
                SetContinueAbortItem((int)ContinueAbortItem.Quit);
            }
        }
        else if (buttonName == "ContinueAbort_Continue")
        {
            GameDebugLog("[Game] ContinueAbort_Continue");

            if (m_continueORAbortNotification != null)
            {
                m_continueORAbortNotification.HideNotification(true);
                SetContinueAbortItem((int)ContinueAbortItem.Continue);
            }
        }


        else if (buttonName == "Button_ResetProfiles")
        {
            // Profile reset works only while the profile screen is open, and only for a selected
            // profile.
            if (m_enableResetProfile)
            {
                if (m_currentProfile >= 0 )
                {
                    showResetProfileConfirmation();
                }else
                {
                    Debug.LogError("Reset profile - invalid profile :" + m_currentProfile);
                }
            }
        }

        else if (buttonName == "Button_ResetProfile1")
        {
            // Each per-slot reset button selects its profile and asks for confirmation.
            if (m_enableResetProfile)
            {
                m_currentProfile = 0;
                UnityEngine.Debug.LogWarning("Profile changed to " + m_currentProfile, this);
                showResetProfileConfirmation();
            }
        }
        else if (buttonName == "Button_ResetProfile2")
        {
            if (m_enableResetProfile)
            {
                m_currentProfile = 1;
                UnityEngine.Debug.LogWarning("Profile changed to " + m_currentProfile, this);
                showResetProfileConfirmation();
            }
        }
        else if (buttonName == "Button_ResetProfile3")
        {
            if (m_enableResetProfile)
            {
                m_currentProfile = 2;
                UnityEngine.Debug.LogWarning("Profile changed to " + m_currentProfile, this);
                showResetProfileConfirmation();
            }
        }

        else if (buttonName == "ButtonConfirm_deleteProfile")
        {
            // Deletes the save file, clears the profile's buffer and error flag, refreshes the
            // slot display, then restores the remembered UI selection.
            GameDebugLog("[Game] ButtonConfirm_deleteProfile");
            if (m_resetProfilesNotification != null)
            {
                m_resetProfilesNotification.HideNotification(true);
                m_resetProfilesNotification = null;

                string filename = getSaveName((int)m_currentProfile);
                GameDebugLog("[Game] Deleting " + filename);
                // The file name comes from getSaveName, so profile 0 deletes SLOT0.SAV.
                m_platformSave.Delete(filename);

                EraseSaveBufferProfile((int)m_currentProfile);

                // Restores the selection recorded when the confirmation opened, so keyboard and
                // gamepad focus return to the profile list.
                UIManager.lastSelectedGameObject = m_currentlySelectedGameObject;
            }
        }
        else if (buttonName == "ButtonConfirm_CancelProfile")
        {
            GameDebugLog("[Game] ButtonConfirm_CancelProfile");

            if (m_resetProfilesNotification)
            {
                m_resetProfilesNotification.HideNotification(true);
                m_resetProfilesNotification = null;

                UIManager.lastSelectedGameObject = m_currentlySelectedGameObject;
            }
        }

        else if(buttonName == "ButtonSkipCine")
        {
            // Skipping sends kShift in the score screen and kEscape otherwise. Only a press is
            // sent here.
            if(m_state == GameState.kStateScore)
            {
                doSendKey((int)gameKeys.kShift, 1);
            }else
            {
                doSendKey((int)gameKeys.kEscape, 1);
            }
        }
        else if(buttonName == "ButtonNextCine")
        {
            // Sends only a press of kEnter.
            doSendKey((int)gameKeys.kEnter, 1);
        }

        else if (buttonName == "Button_ShowTrophys")
        {
            ShowTrophyUI();
        }

        // On regarde si on doit aussi relancer le jeu au niveau n°0
        if(resetLevel)
        {
            // With a chosen level, the engine starts there and that level's maximum is raised.
            // Otherwise it starts at level 0. In both cases the title menu is set to Start.
            if (m_debugStartLevel >= 0)
            {
                SetGameLevel(m_debugStartLevel);
                setLevelMaxOnCurrentDifficulty(m_debugStartLevel);
                m_debugStartLevel = -1;
            }
            else
            {
                SetGameLevel(0);
            }
                
            // Returns the engine to the title page with Start highlighted.
            SetMenuPage((int)MenuState.SCREEN_TITLE);
            SetMenuSelection((int)MenuStartItems.MENU_OPTION_ITEM_START);

            // Only a difficulty change also starts a new game in the engine, and the new-game hook
            // runs for every reset.
            if (resetProfile)
            {
                InitNewGame();
            }
            if (m_newGameStartedCallback != null)
            {
                m_newGameStartedCallback();
            }

            // Restarts the tutorials on every reset.
            Singleton<TutorialManager>.Instance.restart();

            // Avantage sur la durée du rembobinage suivant la difficulté.
            int nextDifficulty = GetGameDifficulty();
            // Refills the rewind budget for the engine's current difficulty: 1500 frames on
            // Difficult, 600 on any other difficulty.
            if(nextDifficulty == (int)OptionsManager.DifficultyLevels.Difficult)
            {
                SetRewindRemainingFrames( m_rewindFrameMax_Difficult);
            }else
            {
                SetRewindRemainingFrames( m_rewindFrameMax_Normal);
            }
        }
    }

    /// <summary>
    /// Opens the delete confirmation only when no other notification is showing and the current
    /// profile has a save. An empty slot does nothing.
    /// </summary>
    void showResetProfileConfirmation()
    {
        GameDebugLog("[Game] m_enableResetProfile was true");

        {
            GameDebugLog("[Game] Opening Resetting Notification for profile "+m_currentProfile);
			// FindObjectOfType treats any open UINotification as blocking, so only one
			// confirmation can show at a time.
			if(FindObjectOfType<UINotification>() == null)
			{
            
                // A profile with no buffer in the active store has nothing to delete, so no dialog
                // appears.
                if (getProfileBuffer((int)m_currentProfile) != null)
                {
                    m_currentlySelectedGameObject = UIManager.lastSelectedGameObject;
                    if(m_currentlySelectedGameObject != null)
                    {
                        GameDebugLog("[Game] Recording " + m_currentlySelectedGameObject.name);
                    }
                    if(m_resetProfilesNotification == null)
                    m_resetProfilesNotification = UIManager.ShowNotification(m_confirmationUIForReset, 0.0f, false, AbortNotificationCLosed);
                }

			}
        }
    }

    /// <summary>
    /// Waits half a second of scaled time before showing the abort confirmation.
    /// </summary>
    private IEnumerator openAbortConfirmNotification()
    {
        // WaitForSeconds uses scaled time, so a time scale of zero keeps the dialog from
        // appearing.
        yield return new WaitForSeconds(0.5f);
        m_abortNotification = UIManager.ShowNotification(m_confirmationUI, 0f, false, AbortNotificationCLosed);
    }
	
    /// <summary>
    /// Clears the buffer and error flag and refreshes the slot display. The save file itself is
    /// left in place.
    /// </summary>
    public void EraseSaveBufferProfile(int profile)
    {
        setProfileBuffer(profile, null);
        m_saveProfileError[profile] = false;
        checkOneSlot(profile);
    }

    /// <summary>
    /// One buffer per profile in each store. m_cloudSaveGame decides which array setProfileBuffer
    /// and getProfileBuffer use.
    /// </summary>
    private byte[][] m_saveProfileBuffer = new byte[3][];
    private byte[][] m_saveCloudProfileBuffer = new byte[3][];
    /// <summary>
    /// Error flags per profile, set from file names through setProfileError.
    /// </summary>
    public bool[] m_saveProfileError = new bool[3];
    /// <summary>
    /// -1 means no profile has been chosen yet.
    /// </summary>
    public int m_currentProfile = -1;
    public UnityEngine.UI.RawImage[] m_imageSlot = null;
    public UnityEngine.UI.Button[] m_SlotButtons = null;
    public GameObject[] m_SlotSpinners = null;

    public I2.Loc.Localize m_saveSlot0 = null;
    public I2.Loc.Localize m_saveSlot1 = null;
    public I2.Loc.Localize m_saveSlot2 = null;
    public GameObject m_slot0Error = null;
    public GameObject m_slot1Error = null;
    public GameObject m_slot2Error = null;

    /// <summary>
    /// Slot pictures indexed by the start level read from a save. A level past the end of this
    /// array throws in checkOneSlot.
    /// </summary>
    public Texture2D[] m_iconList = null;
    public Texture2D m_iconDefault = null;

    /// <summary>
    /// Cache of 256 textures indexed by icon id, filled by getIconBuffer.
    /// </summary>
    private UnityEngine.Texture2D[] m_iconDictionnary = new Texture2D[256];


    public PlatformSave m_platformSave = null;
    public bool m_cloudSaveGame = false;

    private DoozyUI.UINotification m_abortNotification;
    private GameObject m_currentlySelectedGameObject;
    public GameObject m_confirmationUI = null;

    public GameObject m_continueOrAbortUI = null;
    private DoozyUI.UINotification m_continueORAbortNotification;

    public GameObject m_changeLevelUI = null;

    public GameObject m_confirmationUIForReset = null;

    public GameObject m_tutorialUI = null;
    private DoozyUI.UINotification m_tutorialNotification;

    /// <summary>
    /// Set while the profile screen is open. The reset buttons check it.
    /// </summary>
    private bool m_enableResetProfile = false;
    /// <summary>
    /// The slot being loaded right now, read by the asynchronous load callbacks. It is -1 once
    /// loading is done.
    /// </summary>
    private int m_currentSlotLoad = 0;
    /// <summary>
    /// The next trophy index for debugUnlockTrophy.
    /// </summary>
    private int m_trophyID = 0;

    /// <summary>
    /// Allows profile resets from the profile screen.
    /// </summary>
    public void profileScreenOpened()
    {
        m_enableResetProfile = true;
        GameDebugLog("[Game] m_enableResetProfile set to true");

    }

    public void profileScreenClosed()
    {
        m_enableResetProfile = false;
        GameDebugLog("[Game] m_enableResetProfile set to false");
    }

    /// <summary>
    /// Turns off rewind, tutorials and the modern graphics options, and selects classic sound and
    /// music.
    /// </summary>
    private void setupClassicMode()
    {
        // disable rewind mode / tutorial / classic sound
        Singleton<OptionsManager>.Instance.SetKey("Rewind_mode", false);
        Singleton<OptionsManager>.Instance.SetKey("Tutorials", false);
        Singleton<OptionsManager>.Instance.SetKey("Sound_Classic", true);
        Singleton<OptionsManager>.Instance.SetKey("Music_Classic", true);

        // Do not touch Difficulty. Keep Current setting 

        // disable more modern graphical settings
        Singleton<OptionsManager>.Instance.SetKey("Graphics_TubeSimulator", false);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_Noise", false);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_SidePanels", false);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_Filters", false);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_AntiAlias", false);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_Bloom", false);
    }

    /// <summary>
    /// Turns on the modern options but leaves Graphics_Noise off, as setupClassicMode does.
    /// </summary>
    private void setupModernMode()
    {

        // enable rewind mode / tutorial / modern sound
        Singleton<OptionsManager>.Instance.SetKey("Rewind_mode", true);
        Singleton<OptionsManager>.Instance.SetKey("Tutorials", true);
        Singleton<OptionsManager>.Instance.SetKey("Sound_Classic", false);
        Singleton<OptionsManager>.Instance.SetKey("Music_Classic", false);

        // Do not touch Difficulty. Keep Current setting 

        // enable more modern graphical settings
        Singleton<OptionsManager>.Instance.SetKey("Graphics_TubeSimulator", true);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_Noise", false);


        Singleton<OptionsManager>.Instance.SetKey("Graphics_SidePanels", true);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_Filters", true);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_AntiAlias", true);
        Singleton<OptionsManager>.Instance.SetKey("Graphics_Bloom", true);
    }

    /// <summary>
    /// Re-enables the back button that Button_AbortGame disabled, but only if it is still disabled.
    /// </summary>
    private void AbortNotificationCLosed()
    {
        if (UIManager.backButtonDisabled)
        {
            UIManager.EnableBackButton();
        }
    }

    private void ContinueOrAbortNotificationCLosed()
    {

    }

    /// <summary>
    /// False when no profile is selected or the selected profile has no buffer in the active store.
    /// </summary>
    public bool currentProfileHasSave()
    {
        if (m_currentProfile < 0)
        {
            return false;
        }
        if (getProfileBuffer((int)m_currentProfile) != null)
        {
            return true;
        }else 
        {
            return false;
        }
    }

    /// <summary>
    /// The same check for any profile index. Indexes above 2 also give false through
    /// getProfileBuffer.
    /// </summary>
    public bool ProfileHasSave(int id)
    {
        if(id < 0)
        {
            return false;
        }
        if (getProfileBuffer(id) != null)
        {
            return true;
        }else 
        {
            return false;
        }
    }

    /// <summary>
    /// Gives the engine the profile's save bytes and picks Continue on the title menu. The continue
    /// hook then gets the level read from the save.
    /// </summary>
    public void currentProfileLoadGame()
    {
        byte[] currentProfileSave = getProfileBuffer((int)m_currentProfile);

        if (currentProfileSave != null)
        {
            
            Debug.Log("Profile "+m_currentProfile+" save Buffer set : "+currentProfileSave.Length);
            // The engine receives the managed array and its length.
            SetSaveBuffer(currentProfileSave, currentProfileSave.Length);
            SetMenuPage((int)Flashback1992Game.MenuState.SCREEN_TITLE);
            SetMenuSelection((int)Flashback1992Game.MenuStartItems.MENU_OPTION_ITEM_CONTINUE);
            // The callback gets -1 if the buffer has disappeared by now.
            if (m_gameContinuedCallback != null)
            {
                m_gameContinuedCallback(getStartLevelFromSave((int)m_currentProfile));
            }
        }
        else
        {
            // Should never happen
            Debug.LogError("Error while loading save file for profile "+m_currentProfile);
        }
    }

    /// <summary>
    /// Reads the start level from the byte at index 1 of the save, or gives -1 when the profile has
    /// no buffer. A buffer shorter than two bytes throws.
    /// </summary>
    private int getStartLevelFromSave(int profileID)
    {
        byte[] buffer = getProfileBuffer((int)profileID);

        if(buffer == null)
        {
            return -1;
        }
        // For example, a save whose byte at index 1 is 3 starts at level 3.
        return (int)buffer[1];
    }

    /// <summary>
    /// Reads the difficulty from the byte at index 2 of the save, or gives -1 when the profile has
    /// no buffer.
    /// </summary>
    private int getDifficultyLevelFromSave(int profileID)
    {
        byte[] buffer = getProfileBuffer((int)profileID);
        
        if(buffer == null)
        {
            return -1;
        }
        return (int)buffer[2];
    }

    
    /// <summary>
    /// The CheckProfiles event refreshes all three slot displays from the buffers in memory.
    /// </summary>
    public void UI_GameEvent(string eventName)
    {
        if (eventName == "CheckProfiles")
        {
			checkOneSlot(0);
			checkOneSlot(1);
			checkOneSlot(2);
        }
    }
    // On appel cette methode que des la premiere fois que l'on veut utiliser cette interface
    public void preloadAllSaves()
    {
        // Loads each profile's file once. A buffer already in memory is kept, and a missing file
        // clears the profile's buffer.
        for (int i = 0; i < 3; i++)
        {
            {
                // The file name for profile i is SLOTi.SAV.
                if(m_platformSave.FileExists(getSaveName(i)))
                {
                    // A loaded buffer is not read from disk again, so a save written in this
                    // session is not replaced by an older file.
                    if(getProfileBuffer(i) == null)
                    {
                        setProfileBuffer(i, LoadGame(i));
                        Debug.Log("[Game] Loaded SLOT "+i+" At level "+getStartLevelFromSave(i));
                    }else
                    {
                        Debug.Log("[Game] Already loaded SLOT "+i +" At level "+getStartLevelFromSave(i));
                    }
                }
                else
                {
                    // A missing file makes the slot empty in the active store.
                    setProfileBuffer(i, null);
                }
            }
        }

    }

    public void XboxOnbePreloadAllSaves()
    {
    }

    /// <summary>
    /// Names SLOT1, SLOT2 and SLOT3 go to profiles 0, 1 and 2, and OPTIONS goes to OptionsManager.
    /// Any other name is ignored.
    /// </summary>
    public void UpdateSaveBuffer(string filename, byte[] data)
    {
        if (filename=="SLOT1")
        {
            updateSaveBufferForProfile(0, data);
        }else if (filename == "SLOT2")
        {
            updateSaveBufferForProfile(1, data);
        }else if (filename == "SLOT3")
        {
            updateSaveBufferForProfile(2, data);
		}else if (filename == "OPTIONS")
		{
            Singleton<OptionsManager>.Instance.LoadAndApplyOptions(data);
		}
    }

    /// <summary>
    /// Uses the same name mapping as UpdateSaveBuffer, but clears the data instead of storing it.
    /// </summary>
    public void ResetSaveBuffer(string filename)
    {
        if (filename == "SLOT1")
        {
            resetSaveBufferForProfile(0);
        }
        else if (filename == "SLOT2")
        {
            resetSaveBufferForProfile(1);
        }
        else if (filename == "SLOT3")
        {
            resetSaveBufferForProfile(2);
        }
        else if (filename == "OPTIONS")
        {
            Singleton<OptionsManager>.Instance.ResetOptions();
        }
    }

    /// <summary>
    /// Indexes outside 0 to 2 are ignored. The buffer goes to the cloud or local array, depending
    /// on the active store.
    /// </summary>
    void setProfileBuffer(int profile, byte[] buffer)
    {
        if (profile < 0 || profile > 2)
        {
            return;
        }

        // Writes only to the active store, so the other store keeps its previous contents.
        if (m_cloudSaveGame == true)
        {
            m_saveCloudProfileBuffer[profile] = buffer;
        }
        else
        {
            m_saveProfileBuffer[profile] = buffer;
        }
    }

    /// <summary>
    /// Gives null for indexes outside 0 to 2 and for empty slots in the active store.
    /// </summary>
    byte[] getProfileBuffer(int profile)
    {
        if (profile < 0 || profile > 2)
        {
            return null;
        }

        if (m_cloudSaveGame == true)
        {
            return m_saveCloudProfileBuffer[profile];
        }
        else
        {
            return m_saveProfileBuffer[profile];
        }
    }

    /// <summary>
    /// Clears the buffer and error flag for the profile and refreshes its slot display.
    /// </summary>
    public void resetSaveBufferForProfile(int profile)
    {
        if (profile < 0 || profile > 2)
        {
            return;
        }

        setProfileBuffer(profile, null);
		
		m_saveProfileError[profile] = false;
		checkOneSlot(profile);
    }

    /// <summary>
    /// Stores the data and refreshes the slot display, which can also raise level maxima through
    /// checkOneSlot.
    /// </summary>
    public void updateSaveBufferForProfile(int profile, byte[] data)
    {
        if (profile < 0 || profile > 2)
        {
            return;
        }

        setProfileBuffer(profile, data);
        checkOneSlot(profile);
    }

    /// <summary>
    /// Ends at once without loading anything.
    /// </summary>
    IEnumerator AsyncPreloadSaves()
    {
        yield break;
    }


    /// <summary>
    /// Sets the error flag of the profile whose file name matches. Names outside SLOT0.SAV to
    /// SLOT2.SAV are ignored.
    /// </summary>
    void PS4LoadError(string filename)
    {
        if (filename == "SLOT0.SAV")
        {
            m_saveProfileError[0] = true;
        }
        if (filename == "SLOT1.SAV")
        {
            m_saveProfileError[1] = true;
        }
        if (filename == "SLOT2.SAV")
        {
            m_saveProfileError[2] = true;
        }
    }

    /// <summary>
    /// Stores loaded data in the slot being loaded. Null data, or no slot being loaded, leaves
    /// everything unchanged.
    /// </summary>
    void AsyncLoadCallback(byte[] data)
    {
        if (data != null)
        {
            if (m_currentSlotLoad >= 0)
                updateSaveBufferForProfile(m_currentSlotLoad, data);
        }
    }

    /// <summary>
    /// Shows Continue or New Game on one slot, picks its picture from the saved start level, and
    /// raises stored level maxima when the save reached further than the value in m_levelMax for
    /// its difficulty.
    /// </summary>
    private void checkOneSlot(int slot)
    {
        // These strings are used as localization terms through SetTerm.
        string localisedContinue = "Continue";
        string localisedNew = "New Game";

		string filename = getSaveName(slot);
		switch (slot)
        {
			case 0:
				// The three cases differ only in which slot label they use.
				if (getProfileBuffer(0) != null)
				{
					m_saveSlot0.SetTerm(localisedContinue);
					GameDebugLog("[Game] CHECKING PROFILES "+slot+" = "+localisedContinue);
					// An invalid start level of -1 gets the default picture and an error log. Any
					// other level indexes m_iconList directly.
					int startLevel0 = getStartLevelFromSave(slot);
					if (startLevel0 >= 0)
						m_imageSlot[slot].texture = m_iconList[startLevel0];
					else
					{
						m_imageSlot[slot].texture = m_iconDefault;
						GameDebugLogError("Start Level is Invalid :" + startLevel0);
					}
					
					// For example, a save at level 3 on difficulty 1, with m_levelMax[1] at 2,
					// raises the Easy and Normal option keys to 3. m_levelMax itself is not
					// changed by this call.
					int diff0level = getDifficultyLevelFromSave(slot);
					if( diff0level >= 0 && startLevel0 > m_levelMax[diff0level])
					{
						setLevelMaxOnCurrentDifficulty(startLevel0,diff0level);
					}
				}
				else
				{
					m_saveSlot0.SetTerm(localisedNew);
					m_imageSlot[slot].texture = m_iconDefault;
					
					GameDebugLog("[Game] CHECKING PROFILES "+slot+" = "+localisedNew);
				}
			break;
			
			case 1:
				if (getProfileBuffer(1) != null)
				{
					m_saveSlot1.SetTerm(localisedContinue);
					GameDebugLog("[Game] CHECKING PROFILES "+slot+" = "+localisedContinue);
					int startLevel1 = getStartLevelFromSave(slot);
					if (startLevel1 >= 0)
						m_imageSlot[slot].texture = m_iconList[startLevel1];
					else
					{
						m_imageSlot[slot].texture = m_iconDefault;
						GameDebugLogError("Start Level is Invalid : " + startLevel1);
					}
					
					int diff1level = getDifficultyLevelFromSave(slot);
					if( diff1level >= 0 && startLevel1 > m_levelMax[diff1level])
					{
						setLevelMaxOnCurrentDifficulty(startLevel1,diff1level);
					}
				}
				else
				{
					m_saveSlot1.SetTerm(localisedNew);
					m_imageSlot[slot].texture = m_iconDefault;
					GameDebugLog("[Game] CHECKING PROFILES "+slot+" = "+localisedNew);
				}
			break;
			
			case 2:
				if (getProfileBuffer(2) != null)
				{
					m_saveSlot2.SetTerm(localisedContinue);
					GameDebugLog("[Game] CHECKING PROFILES "+slot+" = "+localisedContinue);
					int startLevel2 = getStartLevelFromSave(slot);
					if (startLevel2 >= 0)
						m_imageSlot[slot].texture = m_iconList[startLevel2];
					else
					{
						m_imageSlot[slot].texture = m_iconDefault;
						GameDebugLogError("Start Level is Invalid :" + startLevel2);
					}
					
					int diff2level = getDifficultyLevelFromSave(slot);
					if( diff2level >= 0 && startLevel2 > m_levelMax[diff2level])
					{
						setLevelMaxOnCurrentDifficulty(startLevel2,diff2level);
					}
				}
				else
				{
					m_saveSlot2.SetTerm(localisedNew);
					m_imageSlot[slot].texture = m_iconDefault;
					GameDebugLog("[Game] CHECKING PROFILES "+slot+" = "+localisedNew);
				}
			break;
        } 
    }

    public void selectProfile(int id)
    {
        // watchout! this function might be called without being the current controller.
        if (m_joystickIsInUse)
        {
			// The profile changes only while a gamepad is the active controller. Mouse and touch
			// selection go through the Button_Profile names in UI_Button.
			m_currentProfile = (int)id;
			Debug.LogWarning("Profile changed to " + m_currentProfile, this);
            GameDebugLog("[Game] Selected Profile is " + m_currentProfile);
        }
    }

	/// <summary>
	/// Passes the flag straight to the engine.
	/// </summary>
	public void optionEnableDisabledCutscenes(bool _enable)
	{
		EnableDisabledCutscenes(_enable);
	}
	
	/// <summary>
	/// Passes the flag straight to the engine.
	/// </summary>
	public void optionSetWhiteTeeShirt(bool _white)
	{
		SetWhiteTeeShirt(_white);
	}

    /// <summary>
    /// Ignores an out-of-range difficulty or a negative level, and only ever raises the stored
    /// maximum.
    /// </summary>
    public void optionSetLevelMax(int level, int difficulty)
    {

        if (difficulty < 0 || difficulty >= m_levelMax.Length)
            return;

        if (level < 0)
            return;

        // For example, a maximum of 4 stays 4 when level 2 is reported, and becomes 5 when level 5
        // is reported.
        if (level > m_levelMax[(int)difficulty])
        {
            m_levelMax[(int)difficulty] = level;
        }

    }

    /// <summary>
    /// Shows the buttons for levels 0 up to the maximum reached on the engine's current difficulty.
    /// For example, a maximum of 2 shows levels 0 to 2 and hides 3 to 6.
    /// </summary>
    public void refreshLevelUI()
    {
        int levelDifficulty = GetGameDifficulty();

        
        for(int i = 0 ;i < 7 ; i++)
        {
            if(i < m_levelStartUI.Length && m_levelStartUI[i] != null)
            {
                // Missing or null entries in m_levelStartUI are skipped, so fewer than seven
                // buttons is allowed.
                m_levelStartUI[i].SetActive((i <= m_levelMax[(int)levelDifficulty]));
            }
        }
    }

    /// <summary>
    /// An explicit version of the cast in handleState. Any int outside 0 to 9 gives kStateGame.
    /// </summary>
    public GameState PM_GetGameState()
    {
        GameState tState=GameState.kStateGame;
        int state=GetGameState(0);

        switch (state) {

        case 0 :
            tState=GameState.kStateGame;
            break;
        case 1 :
            tState=GameState.kStateInventory;
            break;
        case 2 :
            tState=GameState.kStateConfigurationPanel;
            break;
        case 3 :
                tState = GameState.kStateStoryTexts;
            break;
        case 4 :
            tState=GameState.kStateCutscene;
            break;
        case 5:
            tState = GameState.kStateContinueAbort;
            break;

        case 6:
            tState = GameState.kStateGameOver;
            break;

        case 7:
            tState = GameState.kStateScore;
            break;
        case 8:
            tState = GameState.kStateMenu;
            break;
        case 9:
            tState = GameState.kStateRewind;
            break;
        }

        // Because of the default, an unknown engine state reads as gameplay.
        return tState;
	}

    /// <summary>
    /// Copies the engine's latest save into a managed array, stores it as the profile's buffer,
    /// shows the save indicator and writes it to the profile's file. The slot display is not
    /// refreshed here.
    /// </summary>
    public void saveGame (int profileID)
    {
        // A negative id means the engine has nothing to save, so the method returns before doing
        // anything.
        int last = GetLastSaveID ();
        
        if (last < 0)
        {
            return;
        }
        
        System.IntPtr buffer;
        int size;
        
        // A failed fetch or a size of zero skips the save entirely, leaving the profile's old
        // buffer and file as they were.
        if (GetSaveBuffer (last, out buffer, out size) && size > 0)
        {
            byte[] managedArray = new byte[size];
            
            Marshal.Copy (buffer, managedArray, 0, size);
            
            setProfileBuffer (profileID, managedArray);

            if (m_SaveUI)
			{
				m_SaveUI.SetActive (true);
			}

            // For example, profile 1 writes SLOT1.SAV.
            string filename = getSaveName (profileID);

            m_platformSave.Save (filename, managedArray);
            GameDebugLog ("[Game] Save game written to " + filename);
        }
    }
	/// <summary>
	/// The error flag is set only for names that map to a profile, which are SLOT0.SAV to
	/// SLOT2.SAV.
	/// </summary>
	public void setProfileError(string filename,bool bError)
	{
		int profile = getProfileFromSaveName(filename);
		if (profile >= 0)
			m_saveProfileError[profile] = bError;
	}

    /// <summary>
    /// Ends at once without saving anything.
    /// </summary>
    IEnumerator saveGameAsync(int profile)
    {
        yield break;
    }

    /// <summary>
    /// The reverse of getSaveName for the three valid profiles. Any other name gives -1.
    /// </summary>
    private int getProfileFromSaveName(string filename)
    {
		if (filename == "SLOT0.SAV")
			return 0;
		if (filename == "SLOT1.SAV")
			return 1;
		if (filename == "SLOT2.SAV")
			return 2;
			
		return -1;
    }

    /// <summary>
    /// For example, profile 2 gives "SLOT2.SAV".
    /// </summary>
    private string getSaveName(int profileID)
    {
        string saveName = "SLOT" + profileID + ".SAV";
        return saveName;
    }

    /// <summary>
    /// Whatever the PlatformSave load returns is passed back unchanged.
    /// </summary>
    public byte[] LoadGame(int profileID)
    {
        byte[] buffer = null;
        string filename = getSaveName(profileID);
        buffer = m_platformSave.Load(filename);

        return buffer;
    }

    public void changeConfigItem(int index)
    {
        SetConfigPanelItem(index);
    }

    /// <summary>
    /// Packs x, y and room into a Vector3, with the room number in z.
    /// </summary>
    public Vector3 getPlayerLocation()
    {
        int x, y, room, animSeq, animNumber, state, life,  facingDir;
        
        GetPlayerLocation(out x, out y, out room, out animSeq, out animNumber, out state,out life , out facingDir);
        
        return new Vector3((float)x,(float)y,(float)room);
    }
    
    /// <summary>
    /// Reads the difficulty straight from the engine each time, with no cached copy.
    /// </summary>
    public int getDifficultyLevel()
    {
        return GetGameDifficulty();
    }

    /// <summary>
    /// The engine's unsigned count is cast to int.
    /// </summary>
    public int getRewindRemainingFrames()
    {
        return (int)GetRewindRemainingFrames();
    }
    
    
    /// <summary>
    /// Sends the id straight to the engine.
    /// </summary>
    public void previewCutscene(uint id)
    {
        PreviewCutscene(id);
    }
    public int getCurrentGameLevel()
    {
        return GetGameLevel();
    }

	public bool hasItemInInventory(string name)
	{
		return HasItemInInventory(name);
	}

	/// <summary>
	/// Pauses only during play with the player alive, by moving the engine to its configuration
	/// panel.
	/// </summary>
	public void PauseGame()
	{
		// A dead player or any other state makes this do nothing, so the disconnect handler cannot
		// open the panel over a game over.
		if (m_state == GameState.kStateGame && player_life > 0)
		{
			SetGameState((int)GameState.kStateConfigurationPanel);
			GameDebugLog("[Game] Game Paused");
		}
	}

	/// <summary>
	/// Has no body, so the sound id that calls it gives no vibration.
	/// </summary>
	public void vibrate()
    {
    }

    // Chargement dynamique du fichier texte suivant la langue.
    public void loadCineText()
    {
        // Chooses a resource under Text by language, and both Chinese languages also switch to the
        // Chinese hint set. If the file is missing or empty, m_cineText is left as it was.
        string cFile = string.Empty;
        switch (m_gameLanguage)
        {
			case GameLanguage.LANG_FR:
				cFile = "fr_cine";
				break;
			
			case GameLanguage.LANG_EN:
				cFile = "engcine";
				break;
			
			case GameLanguage.LANG_DE:
				cFile = "gercine_enc";
				break;

			case GameLanguage.LANG_IT:
				cFile = "itacine";
				break;
			
			case GameLanguage.LANG_SP:
				cFile = "spacine";
				break;
			
			case GameLanguage.LANG_JP:
				cFile = "jpcine_enc";
				break;

			case GameLanguage.LANG_CT:
				cFile = "engcine_zh-TW";
                m_cineHint = m_cineHintChinese;
				break;
			
			case GameLanguage.LANG_CS:
				cFile = "engcine_zh-CN";
                m_cineHint = m_cineHintChinese;
                break;
            
            default:
                break;
        }

        // Loads the file as a TextAsset from Resources. A missing resource gives null and only
        // logs an error.
        TextAsset txtAsset = (TextAsset)Resources.Load("Text/" + cFile, typeof(TextAsset));
        if(txtAsset)
        {
            string sCineText = txtAsset.text;
        
            // Splits on '\n' only, so line n of the file is subtitle index n, and any '\r' stays
            // at the end of a line.
            if(!string.IsNullOrEmpty(sCineText))
                m_cineText = sCineText.Split('\n');
            else
                GameDebugLogError("file is empty");
        }else
            GameDebugLogError("Text Asset Text/"+cFile+" not found");
    }
    //-------------------

    public void UIPreviewSound()
    {
        // Queues sound effect 1 through the same path the engine uses, but only in the
        // configuration panel or the menu.
        if(m_state == GameState.kStateConfigurationPanel || m_state == GameState.kStateMenu)
            Flashback1992Game.UnityCommand((int)UnityCommands.PLAYSFX, 1);
    }

    /// <summary>
    /// Asks the engine for its yield value only during cutscenes, and gives 0 in every other state.
    /// </summary>
    public int cineGetYieldSync()
    {
        if (m_state == GameState.kStateCutscene)
            return GetYieldSync();
        else
            return 0;
    }
    /// <summary>
    /// Moves the engine back to its menu state, closes every notification, empties the profile
    /// buffers of the active store, resets options, silences audio and restarts the PlayMakerFSM.
    /// </summary>
    public void ApplicationRelaunch()
    {
        GameDebugLogWarning("[Game] Application Relaunch");
        // The engine's state changes right away, and handleState sees the change on the next
        // Update.
        SetGameState((int)GameState.kStateMenu);

        m_abortNotification = null;
        m_continueORAbortNotification = null;
        m_resetProfilesNotification = null;
        m_tutorialNotification = null;
        Singleton<TutorialManager>.Instance.restart();
        Singleton<StreetArtManager>.Instance.reset();


        // Every open UINotification is hidden, including ones this class never opened.
        UINotification[] notifications = FindObjectsOfType<UINotification>();
        if( notifications != null)
        {
            for(int i=0;i<notifications.Length;i++)
            {
                if(notifications[i])
                {
                    notifications[i].HideNotification(true);   
                }
            }
        }

        // Only the active store is cleared, because setProfileBuffer follows m_cloudSaveGame.
        setProfileBuffer(0,null);
        setProfileBuffer(1,null);
        setProfileBuffer(2,null);

        // Reset options are not saved here.
        Singleton<OptionsManager>.Instance.ResetOptions();
        s_soundToPlay.Clear();
        DarkTonic.MasterAudio.MasterAudio.StopEverything();

        // restart menu state to remove all menu environment
        PlayMakerFSM fsm =GetComponent<PlayMakerFSM>();
        // Turning the PlayMakerFSM off and on again restarts it, which returns the menu setup to
        // its starting point.
        fsm.enabled = false;
        fsm.enabled = true;
    }

    /// <summary>
    /// Handles the trophy flags raised by the engine. The level trophy flag is cleared even without
    /// a trophy backend, while the finish and indirect-kill flags wait until a backend exists.
    /// </summary>
    private void handleTrophys()
    {
        // A new level unlocks a trophy only for levels 1, 2, 3 and 5, which map to trophies 0 to 3
        // in order.
        if (s_doTrophyUnlock)
        {
            if (m_platformTrophy != null)
            {
                // The current level is read from the engine when the trophy is granted.
                switch (getCurrentGameLevel())
                {
                    case 1: m_platformTrophy.unlock(0); break;
                    case 2: m_platformTrophy.unlock(1); break;
                    case 3: m_platformTrophy.unlock(2); break;
                    case 5: m_platformTrophy.unlock(3); break;
                }
            }

            s_doTrophyUnlock = false;
        }

        // Finishing the game unlocks one trophy for every difficulty at or below the current one,
        // plus the no-rewind trophies. For example, finishing on Difficult without rewinding
        // unlocks 4, 5, 6, 7 and 8.
        if (s_doTrophyGameFinishedUnlock)
        {
            if (m_platformTrophy != null)
            {
                int difficulty = GetGameDifficulty();

                // The tests are cumulative, so a harder finish also grants the easier trophies.
                if (difficulty >= (int)OptionsManager.DifficultyLevels.Easy)
                {
                    m_platformTrophy.unlock(4);
                }
                if (difficulty >= (int)OptionsManager.DifficultyLevels.Normal)
                {
                    m_platformTrophy.unlock(5);
                }
                if (difficulty >= (int)OptionsManager.DifficultyLevels.Difficult)
                {
                    m_platformTrophy.unlock(6);
                }
                
                // No Rewind - Easy
                if (difficulty >= (int)OptionsManager.DifficultyLevels.Easy && !RewindHasBeenUsed())
                {
                    // Both no-rewind tests ask the engine whether rewind was used during the run.
                    m_platformTrophy.unlock(7);
                }
                
                // No Rewind - Difficult
                if (difficulty >= (int)OptionsManager.DifficultyLevels.Difficult && !RewindHasBeenUsed())
                {
                    m_platformTrophy.unlock(8);
                }

                // Cleared only inside the backend check, so the flag is tried again each frame
                // until a backend exists.
                s_doTrophyGameFinishedUnlock = false;
            }
        }

        // Like the finish trophy, this flag stays set until a backend exists to unlock trophy 9.
        if (s_doTrophyIndirectKillUnlock)
        {
            if (m_platformTrophy != null)
            {
                m_platformTrophy.unlock(9);
                GameDebugLogWarning("[Game] Trophy Indirecct kill EARNED !!!"); 

                s_doTrophyIndirectKillUnlock = false;
            }
        }

        // Kills are counted through OptionsManager, whether or not there is a trophy backend.
        if (s_doTrophyAddOneKill)
        {
            Singleton<OptionsManager>.Instance.AddOneKill();
            s_doTrophyAddOneKill = false;
        }
    }

    /// <summary>
    /// Opens the backend's trophy screen, and does nothing when there is no backend.
    /// </summary>
    public void ShowTrophyUI()
    {
        if (m_platformTrophy != null)
        {
            m_platformTrophy.ShowUI();

            Debug.Log("TROPHY SHOW UI");
        }
    }

    /// <summary>
    /// Maps a preview slot index to an engine cutscene id: index 0 plays cutscene 13 and index 11
    /// plays cutscene 61. The list has twelve entries, matching m_cutsceneUnlocked.
    /// </summary>
    int[] m_cutscenePreviewID = new int[] 
        {
            13,
            0,
            17,
            14,
            9,
            20,
            47,
            48,
            52,
            50,
            57,
            61
        };

    /// <summary>
    /// One flag per preview slot, indexed like m_cutscenePreviewID.
    /// </summary>
    public bool[] m_cutsceneUnlocked = new bool[12];

    /// <summary>
    /// id must be 0 to 11, or indexing the table throws.
    /// </summary>
    public void startPreviewCutsene(int id)
    {
        previewCutscene((uint)m_cutscenePreviewID[id]);
    }

    /// <summary>
    /// Gives the first slot holding the cutscene id, or -1. For example, cutscene 47 gives slot 6.
    /// </summary>
    private int getUnlockIdFromCutsene(int cutscene)
    {
        int id = -1;
        for (int i = 0; i < m_cutscenePreviewID.Length; i++)
        {
            if (m_cutscenePreviewID[i] == cutscene)
            {
                id = i;
                break;
            }
        }
        return id;
    } 

    /// <summary>
    /// Records that a preview cutscene was seen by setting the Cutscene_&lt;slot&gt; option. For
    /// example, cutscene 47 writes Cutscene_6.
    /// </summary>
    private void checkAndRegisterViewedCutscene(int cutscene)
    {
        int id = getUnlockIdFromCutsene(cutscene);
        if (id >= 0 && id < m_cutscenePreviewID.Length)
        {
            // m_cutsceneUnlocked is not changed here, so the key is written again on each fixed
            // step until that entry becomes true.
            if (m_cutsceneUnlocked[id] == false)
            {
                Singleton<OptionsManager>.Instance.SetKey("Cutscene_"+id, true);
            }
        }
    }


    /// <summary>
    /// Verbose logs and warnings only show when the SROptions debugVerbose flag is on.
    /// </summary>
    public void GameDebugLog(string str)
    {
        if (SROptions.Current.debugVerbose)
        {
            Debug.Log(str, this);
        }
    }
	
	/// <summary>
	/// Follows the same verbose flag as GameDebugLog.
	/// </summary>
	public void GameDebugLogWarning(string str)
    {
        if (SROptions.Current.debugVerbose)
        {
            Debug.LogWarning(str, this);
        }

    }
	/// <summary>
	/// Errors are always logged, whatever the verbose flag says.
	/// </summary>
	public void GameDebugLogError(string str )
    {
        Debug.LogError(str, this);
    }
	
    /// <summary>
    /// Hides or shows the screen mesh that carries the engine's texture.
    /// </summary>
    public void enableRenderer(bool bEnable)
    {
        GetComponent<MeshRenderer>().enabled = bEnable;
    }

    /// <summary>
    /// Forces a save to the current profile, and only during play.
    /// </summary>
    public void debugSaveGame()
    {
        if (m_state == GameState.kStateGame)
        {
            saveGame((int)m_currentProfile);
            UnityEngine.Debug.LogWarning("[Game] Force save game in slot " + m_currentProfile);
        }else
            GameDebugLogError("[Game] Save Game cancelled. reason : Not in game State");
    }

	/// <summary>
	/// Stores the flag and sends it to the engine at once.
	/// </summary>
	public void debugToggleGodMode(bool _godMode)
	{
		m_godMode = _godMode;
		SetGodMode(m_godMode);
	}
	
    /// <summary>
    /// Unlocks trophies in turn during play, one per call, from 0 to 11 and then back to 0.
    /// </summary>
    public void debugUnlockTrophy()
    {
        if (m_state == GameState.kStateGame)
        {
            GameDebugLog("[Game] Add trophy detected : " + m_trophyID);
            if (m_platformTrophy != null)
            {
                m_platformTrophy.unlock(m_trophyID++);
                // The counter is raised before this check, so after unlocking 11 it becomes 12 and
                // wraps to 0.
                if (m_trophyID > 11)
                {
                    m_trophyID = 0;
                }
            }else
            {
                GameDebugLogError("[Game] No platoformTrophyp !!!");
            }
        }
    }

    /// <summary>
    /// Asks the engine to jump two levels ahead of the current one, and only during play.
    /// </summary>
    public void debugChangeLevel()
    {
        if (m_state == GameState.kStateGame)
        {
            // For example, from level 1 the engine is asked for level 3.
            int newLevel = getCurrentGameLevel() + 2;
            ForceChangeLevel(newLevel);
            GameDebugLog("[Game] Force Change Level " + newLevel);
        }
        else
            GameDebugLogError("Change level cancelled. reason : Not in game State");
    }

    /// <summary>
    /// Resets achievements through the trophy backend, and does nothing when there is none.
    /// </summary>
    public void resetAllAchievements()
	{
		if (m_platformTrophy!=null)
		{
			m_platformTrophy.ResetAchievements();
		}
	}


    /// <summary>
    /// Requests music id 1 through the same pending path the engine uses, so it plays on the next
    /// handleMusic outside rewind.
    /// </summary>
    public void startMenuMusic()
    {
        s_doMusicPlay = 1;
    }


    /// <summary>
    /// Maps playlist song names to the names shown on screen. It stays null until Start finds a
    /// playlist controller.
    /// </summary>
    private Dictionary<string, string> m_friendlySongName;
    public DarkTonic.MasterAudio.PlaylistController m_playlistController;

    public TextMeshProUGUI m_playlistSongName;

    /// <summary>
    /// Both sets of track names map onto the same display names. Dictionary.Add throws on a
    /// repeated key, so every key must be unique.
    /// </summary>
    void initializeFriendlySongName()
    {
        // Replaces any earlier dictionary, so calling this again does not throw on existing keys.
        m_friendlySongName = new Dictionary<string, string>();
        
        // 2013
        m_friendlySongName.Add("Flashback intro", "The Running Man");
        m_friendlySongName.Add("option screen B mix", "Flashback Theme");
        m_friendlySongName.Add("jingle wake up in the jungle mix", "Wake Up In The Jungle");
        m_friendlySongName.Add("musique ambiance pad 2 mix", "Jungle Of Titan");
        m_friendlySongName.Add("Flashback Holocube", "The Holocube");
        m_friendlySongName.Add("Flashback Escape jungle", "Escape To New Washington");
        m_friendlySongName.Add("recovering memories mix", "Recovering Memories");
        m_friendlySongName.Add("Flashback Travel to Eartrh", "Travelling To Earth");
        m_friendlySongName.Add("Flashback Captured by the Alien", "Captured By The Aliens");
        m_friendlySongName.Add("Option Screen A mix", "The Diary");
        m_friendlySongName.Add("Flashback ending", "The End");

        // Odyssey
        m_friendlySongName.Add("Flashback 8bit Intro", "The Running Man");
        m_friendlySongName.Add("003-menu-theme", "Flashback Theme");
        m_friendlySongName.Add("004-waking-", "Wake Up In The Jungle");
        m_friendlySongName.Add("001-valdazo-logo", "Jungle Of Titan");
        m_friendlySongName.Add("012-sound-test-05", "The Holocube");
        m_friendlySongName.Add("011-sound-test-04", "Escape To New Washington");
        m_friendlySongName.Add("006-conrad-s-memories", "Recovering Memories");
        m_friendlySongName.Add("010-sound-test-03", "Travelling To Earth");
        m_friendlySongName.Add("008-descent-into-the-tunnels", "Captured By The Aliens");
        m_friendlySongName.Add("020-sound-test-11", "The Diary");
        m_friendlySongName.Add("009-ending-theme", "The End");
    }

    /// <summary>
    /// Shows the friendly name when one exists, and otherwise the raw song name.
    /// </summary>
    void SongHasChanged(string newSongName)
    {
        GameDebugLog("[Game] SONG CHANGED " + newSongName);

        if (m_playlistSongName)
        {
            string friendly = newSongName;

            if (m_friendlySongName != null)
            {
                // A missing key or an empty mapping falls back to the raw name.
                if (!m_friendlySongName.TryGetValue(newSongName, out friendly) || string.IsNullOrEmpty(friendly))
                {
                    friendly = newSongName;
                }
            }

            m_playlistSongName.text = friendly;
        }
    }

    /// <summary>
    /// Starts the playlist named for the current sound mode, which needs m_playlistController to be
    /// assigned.
    /// </summary>
    public void startPlaylist()
    {
        if (m_classicSoundMode)
        {
            m_playlistController.StartPlaylist("flashback_classic");
        }
        else
        {
            m_playlistController.StartPlaylist("flashback_moderne");
        }
    }

    public void GraphicNoiseDisable(bool enable)
    {
    }

    //	============================================================
    public byte[] GetRoomCollisionBuffer(int roomId)
    {
        // Copies a fixed 112 bytes when the engine returns data for the room, and returns null
        // otherwise.
        System.IntPtr buffer;

        if(GetRoomCollision(roomId,out buffer))
        {
            // The copy length is fixed, so the engine's buffer must hold at least 112 bytes.
            byte[] managedArray = new byte[112];
            Marshal.Copy(buffer, managedArray, 0, 112);

            return managedArray;

        }

        return null;
    }

    /// <summary>
    /// Sends the inventory id straight to the engine.
    /// </summary>
    public void touchSelectInventoryItem(int id)
    {
        SelectInventoryId(id);
    }

    /// <summary>
    /// Copies the engine's count of ints from the returned pointer. A count of zero logs an error
    /// and returns null.
    /// </summary>
    public int[] GetObjectTypeListOverPgeBuffer(int pgeID)
    {
        System.IntPtr buffer;
        int nbObjects = GetObjectTypeListOverPge(pgeID,out buffer);

        // A negative count is not checked here and would make the array allocation throw.
        if(nbObjects==0)
        {
            Debug.LogError("No Objects over pge");
            return null;
        }

        // The ints are copied right away, so the returned array does not depend on the engine's
        // buffer.
        int[] managedArray = new int[nbObjects];
        Marshal.Copy(buffer, managedArray, 0, nbObjects);

        return managedArray;
    }

    /// <summary>
    /// Logs each object type over object 0, and logs nothing when the list is empty.
    /// </summary>
    public void DisplayCollisionsOverPlayer() 
    {
        // Object 0 is the one this method reports on.
        int[] collidingObjects = GetObjectTypeListOverPgeBuffer(0);

		if(collidingObjects != null && collidingObjects.Length > 0)
		{
			Debug.Log("Object count "+collidingObjects.Length);
			for(int i=0;i<collidingObjects.Length;i++)
			{
				Debug.Log(collidingObjects[i]);
			}
		}
    }

    /// <summary>
    /// Like GetObjectTypeListOverPgeBuffer, but a count of zero returns null without logging.
    /// </summary>
    public int[] GetEnemyObjectInRoomBuffer(int room)
    {
        System.IntPtr buffer;
        int nbEnemies = GetEnemyObjectInRoom(room,out buffer);

        // A room with no enemies gives null, so callers check for null before reading.
        if(nbEnemies==0)
        {
            return null;
        }

        int[] managedArray = new int[nbEnemies];
        Marshal.Copy(buffer, managedArray, 0, nbEnemies);

        return managedArray;
    }
    /// <summary>
    /// Logs the id and life of each enemy in the player's room.
    /// </summary>
    public void DisplayEnemisInPlayerRoom() 
    {
        int[] collidingObjects = GetEnemyObjectInRoomBuffer(player_room);

        if(collidingObjects != null && collidingObjects.Length > 0)
        {
            Debug.Log("Enemies count "+collidingObjects.Length);
            for(int i=0;i<collidingObjects.Length;i++)
            {
                Flashback1992Game.PgeInfos infos = getPgeInfos(collidingObjects[i]);
                Debug.Log("Id:"+infos.id+" life:"+infos.life);
            }
        }
    }

    /// <summary>
    /// Switches the engine to rewind only from normal play. handleState sees the change on the next
    /// Update.
    /// </summary>
    public void activateRewind()
    {
        if(m_state  == GameState.kStateGame)
        {
            SetGameState((int)GameState.kStateRewind);
        }
    }

    /// <summary>
    /// Reads the engine's object name as an ANSI string. Ids outside 0 to 254, and empty names,
    /// give null.
    /// </summary>
    public string getPgeName(int pgeId)
    {
        string pgeString = null;

        // 255 is excluded together with negative ids.
        if(pgeId<0 || pgeId >=255)
        {
            return null;
        }

        System.IntPtr ptrToName = GetPgeName(pgeId);

        // The engine-owned pointer is turned into a managed string at once.
        pgeString = Marshal.PtrToStringAnsi(ptrToName);

        if(!string.IsNullOrEmpty(pgeString) )
        {
           return pgeString;
        }

        return null;
    }

    /// <summary>
    /// Sends the id straight to the engine, with no range check.
    /// </summary>
    public int getPgeLife(int pgeId)
    {
        return GetPgeLife(pgeId);

    }

    /// <summary>
    /// Decodes an engine icon into a 64x64 texture once per id and caches it. iconId must be 0 to
    /// 255, the cache size.
    /// </summary>
    public Texture2D getIconBuffer(int iconId)
    {
        // A cached texture is returned without calling the engine again.
        if(m_iconDictionnary[iconId])
        {
			return m_iconDictionnary[iconId];
        }

        // The second argument asks for the Xbr version of the icon.
        System.IntPtr ptr = GetIconBuffer(iconId, true);

        int w = 64;
        Texture2D tex = new Texture2D(w, w, TextureFormat.ARGB32, false);
        // Set point filtering just so we can see the pixels clearly
        tex.filterMode = FilterMode.Point;
        
        // Loads 64*64*4 = 16384 bytes from the pointer as raw ARGB32 pixels.
        tex.LoadRawTextureData(ptr,(w * w) *4);

        // Call Apply() so it's actually uploaded to the GPU
        tex.Apply();

        m_iconDictionnary[iconId] = tex;

        return tex;
    }

    /// <summary>
    /// Sends the item name straight to the engine.
    /// </summary>
    public int getInventoryPgeId(string name)
    {
        return GetInventoryPgeId(name);
    }

//---------------
    public PgeInfos getPgeInfos(int id)
    {
        // The id is stored first, and the engine fills the other fields through out parameters.
        PgeInfos infos = new PgeInfos();

        infos.id = id;

        // The out parameters are written straight into the struct fields.
        GetPgeLocation(id,out infos.x, out infos.y, out infos.room,out infos.pge_type,out infos.state,out infos.life,out infos.facingDir,out infos.icon,out infos.colsize);

        return infos;
    }

    /// <summary>
    /// Sends the item id straight to the engine.
    /// </summary>
    public void selectInventoryItem(int itemId)
    {
        SelectInventoryItem(itemId);
    }

    /// <summary>
    /// Sends the name and life straight to the engine and returns its result.
    /// </summary>
    public int getItemInInventoryWithLife(string itemname,int life)
    {
        return GetItemInInventoryWithLife(itemname, life);
    }

    /// <summary>
    /// Logs details of the object the player is over, and only when there is one with an id above
    /// 0.
    /// </summary>
    public void DebugDisplayPgeInfos()
    {
        // queryPlayerStates zeroes these fields when the player is over nothing, so the check
        // skips that case.
        if(player_pgeType != 0 && player_pgeId >0)
        {
            PgeInfos infos = new PgeInfos();

            GetPgeLocation(player_pgeId,out infos.x, out infos.y, out infos.room,out infos.pge_type,out infos.state,out infos.life,out infos.facingDir,out infos.icon,out infos.colsize);

            Debug.Log("PGE ID "+player_pgeId + " life:"+infos.life + " facing:"+infos.facingDir + " icon :"+infos.icon);
            Debug.Log("x:"+infos.x + " y:"+infos.y + " room:"+infos.room);
            Debug.Log("type :"+infos.pge_type + " state:"+infos.state + " col:"+infos.colsize);

        }
    }

    /// <summary>
    /// Modern mode turns off classic touch input and turns on the engine's no-hit-after-fall mode.
    /// Classic mode reverses both.
    /// </summary>
    public void SetModernTouchMode(bool enable)
    {
        m_classicTouchInput = !enable;
        SetNoHitAfterFallMode(enable);
    }

    //-------------------
	
	bool m_preloadAllSaveAlreadyCalled = false;
    /// <summary>
    /// m_preloadAllSaveAlreadyCalled makes the cloud preload run at most once.
    /// m_preloadAllSaveCompleted is false while a cloud load is running.
    /// </summary>
    bool m_preloadAllSaveCompleted = false;

    /// <summary>
    /// Load callback used by the cloud coroutines. An error is logged and nothing is stored, and
    /// data for a valid slot goes to that slot.
    /// </summary>
    void cloudGameLoaded(byte[] data, string error)
    {
        // On error the slot keeps the null buffer the coroutine set before loading.
        if (!string.IsNullOrEmpty(error))
        {
            Debug.LogError("AsyncPreloadCloudSaves for slot " + m_currentSlotLoad + " has stopped with error :" + error);
            return;
        }

        // m_currentSlotLoad decides which slot receives the data, so loads must finish one at a
        // time.
        if (data != null && m_currentSlotLoad>= 0 && m_currentSlotLoad < 3)
        {
            Debug.LogWarning("AsyncPreloadCloudSaves- Data for slot " + m_currentSlotLoad + " was loaded");
            updateSaveBufferForProfile(m_currentSlotLoad, data);
        }

    }

    /// <summary>
    /// Runs only once and only with a mobile save backend. It fetches the save list, falls back to
    /// local saves if that fails, then loads the three slots one by one while their buttons are
    /// disabled.
    /// </summary>
    private IEnumerator AsyncPreloadCloudSaves()
    {
		// A second call returns at once, even if the first run has not finished.
		if(m_preloadAllSaveAlreadyCalled)
		{
			yield break;
		}

        // Any other save backend ends the coroutine without setting the called flag.
        PlatformSaveMobile cloudSave = m_platformSave as PlatformSaveMobile;
        if (cloudSave == null)
        {
            yield break;
        }

        // The flag is set before the first yield, so a call made while this run is waiting also
        // returns at once.
        m_preloadAllSaveAlreadyCalled = true;
        m_preloadAllSaveCompleted = false;

		// The callback is registered before any load starts, so no data is missed.
		cloudSave.SetLoadCallback(cloudGameLoaded);
		
		while(cloudSave.isLocked())
		{
			yield return null;
		}

		// The slot buttons stay disabled until all three slots are loaded.
		enableSlotButtons(false);

		cloudSave.FetchAllSavedGames();

        while (cloudSave.isLocked())
        {
			yield return null;
        }
		// test if usage fetch has not failed
		if (cloudSave.m_useCloud && cloudSave.m_lastOperationHasError)
		{
			// A failed fetch switches the backend to local saves for the loads below.
			cloudSave.m_useCloud = false;
			Debug.LogWarning("[AsyncPreloadCloudSaves] error : "+cloudSave.m_lastError);
		}
		// Follows the backend's final choice, so buffers go to the matching store.
		m_cloudSaveGame = cloudSave.m_useCloud;

		// Each slot is cleared first and then loaded and checked while its spinner shows. A slot
		// with no file ends up showing New Game.
		for (int i = 0; i < 3; i++)
        {
            Debug.LogWarning("Mobile AsyncPreloadSaves loading Slot " + i);

			// Tells cloudGameLoaded which slot the next data belongs to.
			m_currentSlotLoad = i;

            // Clears the slot first, so a failed or missing load leaves it empty instead of
            // holding older data.
            setProfileBuffer(i, null);
            enableSlotSpinner(i, true);

            string filename = getSaveName(i);
            // The wait loop keeps each load finished before the next slot starts, since a single
            // slot index routes the data.
            if (cloudSave.FileExists(filename))
            {
                cloudSave.Load(filename);

				// Wait until we load the save (Either local or cloud)
				while(cloudSave.isLocked())
				{
					yield return null;
				}
            }else
            {
                Debug.LogWarning("No save for slot " + i);
            }
			
			// Refreshes the slot display after the load has finished or been skipped.
			checkOneSlot(i);
            enableSlotSpinner(i, false);
        }
		
		// -1 tells cloudGameLoaded that no slot is being loaded.
		m_currentSlotLoad = -1;
		
        cloudSave.SetLoadCallback(null);

        m_preloadAllSaveCompleted = true;
        enableSlotButtons(true);
        
    }

    /// <summary>
    /// Always returns true, whatever the state of m_preloadAllSaveCompleted.
    /// </summary>
    public bool PreloadAllSaveHasCompleted()
    {       return true;       }

    /// <summary>
    /// Has no body and does nothing when called.
    /// </summary>
    private void connectPlayerToGameService()
    {
    }

    /// <summary>
    /// Switches a mobile save backend between cloud and local. A failed cloud fetch falls back to
    /// local, and the slots are reloaded only when the mode actually changed.
    /// </summary>
    private IEnumerator AsyncSetupCloudSaves(bool enableCoud)
    {
        PlatformSaveMobile cloudSave = m_platformSave as PlatformSaveMobile;
        if (cloudSave == null)
        {
            Debug.LogError("Platform Save is not set to Mobile !!!");
            yield break;
        }

		
        // The slot buttons stay disabled until every exit path turns them back on.
        enableSlotButtons(false);
        m_preloadAllSaveCompleted = false;
        
        cloudSave.SetLoadCallback(cloudGameLoaded);

        while (cloudSave.isLocked())
        {
            yield return null;
        }
        
        Debug.Log("[AsyncSetupCloudSaves] want to use cloud :" + cloudSave.m_useCloud);
        // The old mode is kept so that a request which ends in the same mode only refreshes the
        // slot displays.
        bool lastUseCloud = cloudSave.m_useCloud;
        cloudSave.m_useCloud = enableCoud;

        // Turning the cloud on needs a successful fetch. Turning it off goes straight to local
        // saves.
        if (cloudSave.m_useCloud)
        {
            cloudSave.FetchAllSavedGames();

            while (cloudSave.isLocked())
            {
                yield return null;
            }
            // test if usage fetch has not failed
            if (cloudSave.m_lastOperationHasError)
            {
                // A failed fetch reverts to local, so asking for the cloud can leave the mode
                // unchanged.
                cloudSave.m_useCloud = false;
                Debug.Log("[AsyncSetupCloudSaves] Cannot fetch cloud saves");
            }
            else
            {
                cloudSave.m_useCloud = true;
                Debug.Log("[AsyncSetupCloudSaves] Cloud saves fetched. File count=" + cloudSave.getGameDirectoryFileCount());
            }
        }
        else
        {
            Debug.Log("[AsyncSetupCloudSaves] Local save");
        }

        // The buffer store follows the backend's final mode.
        m_cloudSaveGame = cloudSave.m_useCloud;

        // When the mode is unchanged, the slot displays are refreshed from the buffers already in
        // the store, without reloading.
        if (lastUseCloud == cloudSave.m_useCloud)
        {
            Debug.Log("[AsyncSetupCloudSaves] No state change. Nothing to do.");
            cloudSave.SetLoadCallback(null);

            m_preloadAllSaveCompleted = true;
            checkOneSlot(0);
            checkOneSlot(1);
            checkOneSlot(2);
            enableSlotButtons(true);

            yield break;
        }

        // we need to reload the content
        for (int i = 0; i < 3; i++)
        {
            // Each slot is reloaded from the new backend one at a time, waiting on the backend's
            // lock before moving on.
            Debug.LogWarning("[AsyncSetupCloudSaves] Loading Slot " + i);

			m_currentSlotLoad = i;
			

            setProfileBuffer(i, null);
            enableSlotSpinner(i, true);

            string filename = getSaveName(i);
            if (cloudSave.FileExists(filename))
            {
                cloudSave.Load(filename);

                // Wait until we load the save (Either local or cloud)
                while (cloudSave.isLocked())
                {
                    yield return null;
                }
            }
            else
            {
                Debug.LogWarning("[AsyncSetupCloudSaves] No save for slot " + i);
            }
            checkOneSlot(i);
            enableSlotSpinner(i, false);
        }

		// -1 tells cloudGameLoaded that no slot is being loaded.
		m_currentSlotLoad = -1;
		
        cloudSave.SetLoadCallback(null);
        m_preloadAllSaveCompleted = true;
        enableSlotButtons(true);

        Debug.LogWarning("[AsyncSetupCloudSaves] Done");
        
    }
    //--------------

    public void SetupToggleCloud()
    {
        // Requests the opposite of the current store. The toggle takes effect when the coroutine
        // finishes, not here.
        Debug.Log("SetupToggleCloud");
        // Computed from m_cloudSaveGame, so two quick toggles before the first coroutine finishes
        // both ask for the same mode.
        bool _useCloud = !m_cloudSaveGame;

        // Only a mobile backend can toggle. Any other backend logs an error and nothing changes.
        PlatformSaveMobile cloudSave = m_platformSave as PlatformSaveMobile;
        if (cloudSave != null)
        {
            Debug.Log("[SetupToggleCloud] async Op pending :"+cloudSave.m_isAsyncOperationPending);
           
            StartCoroutine(AsyncSetupCloudSaves(_useCloud));
           
        }
        else
        {
            Debug.LogError("PlatformSave not set to mobile");
        }
    }

    /// <summary>
    /// Null entries are skipped, but m_SlotButtons itself must be assigned.
    /// </summary>
    private void enableSlotButtons(bool enable)
    {
        foreach (UnityEngine.UI.Button slotButton in m_SlotButtons)
        {
            if (slotButton) { slotButton.interactable = enable; }
        }
    }

    /// <summary>
    /// Ignores slots outside the spinner array and missing spinner objects.
    /// </summary>
    private void enableSlotSpinner(int slot, bool enable)
    {
        if (slot >= 0 && slot < m_SlotSpinners.Length)
        {
            if (m_SlotSpinners[slot] != null)
            {
                m_SlotSpinners[slot].SetActive(enable);
            }
        }
    }

/// <summary>
/// Stored only by enableHapticFeedback.
/// </summary>
public bool m_useHapticFeedback = false;
	public void enableHapticFeedback(bool enable)
	{
		m_useHapticFeedback = enable;
	}
}
