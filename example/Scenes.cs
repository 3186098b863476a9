// Stands in for the game's scene files: builds the scenes the scripts load (the boot scene, Movie and
// Flashback) in code, as the scene files would hold them. Only what the scripts need is there, and
// nothing is drawn.
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DoozyUI;
using HutongGames.PlayMaker.Actions;
using I2.Loc;
using Rewired.UI.ControlMapper;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    /// <summary>The first scene, the one Unity loads at start: it holds BootManager.</summary>
    public const string Boot = "Boot";
    /// <summary>
    /// Each of these names is paired with its builder in Register, so a scene loaded by that name
    /// is filled by the matching Build method.
    /// </summary>
    public const string Movie = "Movie";
    public const string Flashback = "Flashback";

    /// <summary>Sound ids declared: groups "Flashback_sfxN" and "Flashback_newsfxN" on bus SFX.</summary>
    public const int SfxCount = 64;
    /// <summary>Music ids declared: groups "flashback-N" and "newMusic-N" on bus MUSIC.</summary>
    public const int MusicCount = 80;
    /// <summary>Entries of the cutscene hints: one per line of Resources/Text/engcine.txt.</summary>
    public const int CineTextCount = 10;

    /// <summary>
    /// Each key becomes a Toggle option in BuildMenus; MakeOption turns a space into an underscore
    /// in the object name, so "Haptic Feedback" is built as Option_Haptic_Feedback while
    /// m_optionKey keeps the space.
    /// </summary>
    static readonly string[] s_toggleOptions = { "Rewind_mode", "Tutorials", "ModernTouchMode", "Sound_Classic", "Music_Classic",
        "Graphics_TubeSimulator", "Graphics_Noise", "Graphics_SidePanels", "Graphics_Filters", "Graphics_AntiAlias", "Graphics_Bloom",
        "DirectorsCut", "WhiteTeeShirt", "Haptic Feedback" };
    /// <summary>
    /// These keys become Slider options, built after all the toggles in the same settings panel.
    /// </summary>
    static readonly string[] s_sliderOptions = { "Sound_SfxVolume", "Sound_MusicVolume", "Sound_GlobalVolume" };

    /// <summary>Registers the builders of the three scenes with the player loop.</summary>
    public static void Register()
    {
        // Only the registration happens here; each builder runs later, when PlayerLoop loads that
        // scene.
        PlayerLoop.RegisterScene(Boot, BuildBoot);
        PlayerLoop.RegisterScene(Movie, BuildMovie);
        PlayerLoop.RegisterScene(Flashback, BuildFlashback);
    }

    /// <summary>An object under parent (a root when null) with the components given, in order.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // The GameObject constructor adds each type in the array, in the order given, beside its
        // own transform.
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            // Passing false keeps the local position, rotation and scale as they are instead of
            // changing them to hold the world placement under the new parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>An object with the components given, then a T, which is returned.</summary>
    public static T Make<T>(string name, Transform parent, params Type[] components) where T : Component
    {
        // T is added after every listed component, so Make<T>("X", p, typeof(Button)) holds a
        // Button before the T; the T is what comes back, and its object is reached through
        // gameObject.
        return Make(name, parent, components).AddComponent<T>();
    }

    /// <summary>A UI object: a RectTransform, then the components given.</summary>
    public static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        // Putting RectTransform at index 0 makes the new object get a RectTransform in place of a
        // plain Transform before any UI component is added; Ui("X", p, typeof(Image)) builds with
        // [RectTransform, Image].
        List<Type> types = new List<Type>(components);
        types.Insert(0, typeof(RectTransform));
        return Make(name, parent, types.ToArray());
    }

    /// <summary>
    /// Same as Make&lt;T&gt; but for UI: RectTransform, then the listed components, then T, which
    /// is returned.
    /// </summary>
    public static T Ui<T>(string name, Transform parent, params Type[] components) where T : Component
    {
        return Ui(name, parent, components).AddComponent<T>();
    }

    // ---- the scenes ----

    static void BuildBoot()
    {
        // The boot scene holds one root object, carrying BootManager.
        Make("BootManager", null, typeof(BootManager));
    }

    static void BuildMovie()
    {
        // The MainCamera tag is what Camera.main looks for.
        Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        // BootManager switches to it once the movie ends, so the Flashback camera is then the main one.
        Make<Camera>("Rain Camera", null).enabled = false;
        Make("Quad", null, typeof(MeshRenderer));
        // A root UI image whose colour is black at zero alpha, so it starts fully transparent.
        Ui<Image>("RainFadeImage", null).color = new Color(0f, 0f, 0f, 0f);
        // InstantiateVideoPlayer is added before StandaloneRenterTexturePlayback on the same
        // object.
        StandaloneRenterTexturePlayback playback = Make<StandaloneRenterTexturePlayback>("Movie", null, typeof(InstantiateVideoPlayer));
        // A blank 4x4 texture named Unlit from MakeTexture.
        playback.m_unlitTexture = MakeTexture("Unlit");
    }

    static void BuildFlashback()
    {
        // The image effects and CameraShaker sit on the main camera; the shaker is read back below
        // into game.m_shaker.
        GameObject mainCamera = Make("Main Camera", null, typeof(Camera), typeof(Antialiasing), typeof(Bloom), typeof(CameraShaker));
        mainCamera.tag = "MainCamera";
        // The UI camera carries both TV components; the magnitudes are set first and stay on the
        // component while it is disabled.
        OLDTVScreen tv = Make<OLDTVScreen>("UI Camera", null, typeof(Camera), typeof(OLDTVTube));
        tv.chromaticAberrationMagnetude = 0.2f;
        tv.noiseMagnetude = 0.1f;
        // The Graphics_Noise option is off by default.
        tv.enabled = false;
        // The EventSystem gives the UI a current selection, which ElementEvents.Update polls every
        // frame.
        Make("EventSystem", null, typeof(EventSystem));
        Make("SidePanels", null);
        // OptionsManager is later looked up with FindObjectOfType in BuildGalleries to receive the
        // gallery manager.
        Make("OptionsManager", null, typeof(OptionsManager));
        Make("keyboardPadSwitchManager", null, typeof(keyboardPadSwitchManager));
        Make("FlashbackGlobalLocalizer", null, typeof(FlashbackGlobalLocalizer));
        Make("GalaxyManager", null, typeof(Galaxy.GalaxyManager));
        // What the scripts instantiate: kept out of the scene, as prefabs are.
        Transform prefabs = Make("Prefabs", null).transform;
        // Deactivating this root keeps every child inactive in the hierarchy, so prefab scripts
        // built under it do not wake or update here.
        prefabs.gameObject.SetActive(false);

        // The game object gets a MeshRenderer, then the dialog, tutorial, image effect, FSM and
        // click listener components below.
        Flashback1992Game game = Make<Flashback1992Game>("Flashback", null, typeof(MeshRenderer));
        DialogManager dialogs = game.gameObject.AddComponent<DialogManager>();
        TutorialManager tutorials = game.gameObject.AddComponent<TutorialManager>();
        game.gameObject.AddComponent<XbrImageEffect>();
        PlayMakerFSM fsm = game.gameObject.AddComponent<PlayMakerFSM>();
        fsm.AddAction<PlatformCheck>("Game").everyFrame = false;
        // GetGameState is added to state "Game" before MenusByGameState, and its state variable is
        // handed over as the same FsmEnum object.
        GetGameState gameState = fsm.AddAction<GetGameState>("Game");
        // The menus follow the game state the game's own action reads.
        fsm.AddAction<MenusByGameState>("Game").m_state = gameState.state;
        // ButtonClickListener needs the game reference to forward clicks to it.
        game.gameObject.AddComponent<ButtonClickListener>().m_game = game;
        game.m_shaker = mainCamera.GetComponent<CameraShaker>();
        // The audio objects are built first so the game holds its PlaylistController before any UI
        // is made.
        game.m_playlistController = BuildAudio();

        // The root UI object has only a RectTransform; every panel below hangs under it.
        Transform ui = Ui("Canvas", null).transform;
        // Order matters: BuildMenuWiring needs MainMenu, the slot and reset buttons and
        // SettingsMenu from BuildMenus; BuildGalleries needs Options_Gallery,
        // Options_GalleryPreview and StreetArtManager from BuildExtras and the tutorial list from
        // BuildNotifications; BuildTouch needs m_TouchGridInput from BuildHud.
        BuildHud(game, dialogs, ui, prefabs);
        BuildMenus(game, ui);
        BuildNotifications(game, tutorials, ui);
        BuildExtras(ui, prefabs);
        BuildMenuWiring(game, ui);
        BuildCore(game);
        BuildDevices(game, ui);
        BuildGalleries(game, ui, prefabs);
        BuildTouch(game, ui);
    }

    static PlaylistController BuildAudio()
    {
        MasterAudio audio = Make<MasterAudio>("MasterAudio", null);
        // The buses are added first, since every sound group below names its bus.
        audio.AddBus("SFX");
        audio.AddBus("MUSIC");
        // Each index adds two SFX groups, so i = 3 adds "Flashback_sfx3" and "Flashback_newsfx3";
        // 64 indices give 128 groups.
        for (int i = 0; i < SfxCount; i++)
        {
            audio.AddSoundGroup("Flashback_sfx" + i, "SFX");
            audio.AddSoundGroup("Flashback_newsfx" + i, "SFX");
        }
        // Same pattern for music: 80 indices give 160 groups, 288 groups in all with the SFX ones.
        for (int i = 0; i < MusicCount; i++)
        {
            audio.AddSoundGroup("flashback-" + i, "MUSIC");
            audio.AddSoundGroup("newMusic-" + i, "MUSIC");
        }
        PlaylistController playlists = Make<PlaylistController>("PlaylistController", null);
        // MakePlaylist takes its first argument as the playlist name and the rest as its songs.
        playlists.m_playlists.Add(MakePlaylist("flashback_classic", "Flashback intro", "option screen B mix"));
        playlists.m_playlists.Add(MakePlaylist("flashback_moderne", "Flashback 8bit Intro", "003-menu-theme"));
        return playlists;
    }

    static void BuildHud(Flashback1992Game game, DialogManager dialogs, Transform ui, Transform prefabs)
    {
        Transform hud = Ui("HUD", ui).transform;
        // Each call returns the GameText object, not its inner text; true gives the inner text an
        // empty-term Localize, so labels are localized and the two value texts stay plain.
        game.m_objectIconText = MakeHudText("IconText", hud, true);
        game.m_objectScoreText = MakeHudText("ScoreText", hud, true);
        game.m_objectScoreValueText = MakeHudText("ScoreValueText", hud, false);
        game.m_objectInventoryText = MakeHudText("InventoryText", hud, true);
        game.m_objectInventoryValueText = MakeHudText("InventoryValueText", hud, false);

        // A null term gives a plain text with no Localize.
        game.m_cineBottomText = MakeText("CineBottomText", ui, null);
        CineTextDisplayManager cineTexts = Ui<CineTextDisplayManager>("CineTexts", ui);
        // m_canvasRoot points to the manager's own object.
        cineTexts.m_canvasRoot = cineTexts.gameObject;
        // The display item is built under Prefabs, so it stays inactive; its child text gets an
        // empty-term Localize.
        cineTexts.m_displayPrefab = Ui("CineTextItem", prefabs, typeof(CineTextDisplayItem));
        MakeText("Text", cineTexts.m_displayPrefab.transform, "");
        game.m_cineTextDisplayManager = cineTexts;
        game.m_cineHint = MakeCineHints();
        // Both fields hold the one CineHints asset, so a change made through either is seen
        // through the other.
        game.m_cineHintChinese = game.m_cineHint;

        // The dialog holder has a plain text and a localized prompt, and is deactivated only after
        // both children exist.
        dialogs.m_uiText = Ui("DialogText", ui);
        MakeText("Text", dialogs.m_uiText.transform, null);
        MakeText("Prompt", dialogs.m_uiText.transform, "PROMPT_NEXT");
        dialogs.m_uiText.SetActive(false);

        Transform rewind = Ui("Rewind", ui).transform;
        game.m_rewindSlider = Ui<Image>("RewindSlider", rewind);
        // TextMeshProUGUI is added before UIRewindTime, so the GetComponent below finds it on the
        // same object.
        UIRewindTime rewindTime = Ui<UIRewindTime>("RewindTime", rewind, typeof(TextMeshProUGUI));
        rewindTime.m_game = game;
        rewindTime.m_textWidget = rewindTime.GetComponent<TextMeshProUGUI>();

        game.m_rewiredTouchInput = Ui("TouchInput", ui);
        // BuildTouch reads this CollisionGrid back through GetComponent.
        game.m_TouchGridInput = Ui("TouchGrid", ui, typeof(CollisionGrid));
        // The save icon and the control mapper both start inactive.
        game.m_SaveUI = Ui("SaveIcon", ui, typeof(Image));
        game.m_SaveUI.SetActive(false);
        game.m_controlmapperObject = Ui("ControlMapper", ui, typeof(ControlMapper));
        game.m_controlmapperObject.SetActive(false);
    }

    static void BuildMenus(Flashback1992Game game, Transform ui)
    {
        // MainMenu is the only element built shown; every other menu starts inactive.
        Transform main = MakeElement("MainMenu", ui, true);
        // Three slots throughout: these arrays, the loop below and the reset buttons
        // BuildMenuWiring indexes 0 to 2 must all keep the same count.
        game.m_imageSlot = new RawImage[3];
        game.m_SlotButtons = new Button[3];
        game.m_SlotSpinners = new GameObject[3];
        Localize[] labels = new Localize[3];
        GameObject[] errors = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Object names count from 1, so slot i = 0 is Button_Profile1 beside
            // Button_ResetProfile1; as the first button under MainMenu it also becomes that
            // panel's selectedButton.
            GameObject slot = MakeButton("Button_Profile" + (i + 1), main, "ModeMenu", "MainMenu");
            game.m_SlotButtons[i] = slot.GetComponent<Button>();
            game.m_imageSlot[i] = Ui<RawImage>("Icon", slot.transform);
            labels[i] = MakeText("Label", slot.transform, "").GetComponent<Localize>();
            errors[i] = MakeText("Error", slot.transform, "SAVE_ERROR").gameObject;
            errors[i].SetActive(false);
            game.m_SlotSpinners[i] = Ui("Spinner", slot.transform, typeof(Image));
            game.m_SlotSpinners[i].SetActive(false);
            MakeButton("Button_ResetProfile" + (i + 1), main);
        }
        // The per-slot labels and error objects are stored in separate numbered fields rather than
        // arrays.
        game.m_saveSlot0 = labels[0];
        game.m_saveSlot1 = labels[1];
        game.m_saveSlot2 = labels[2];
        game.m_slot0Error = errors[0];
        game.m_slot1Error = errors[1];
        game.m_slot2Error = errors[2];
        MakeButton("Button_ResetProfiles", main);
        MakeButton("Button_ShowTrophys", main);
        MakeButton("Button_ExitGame", main);
        MakeButton("Button_Levels", main, "LevelMenu", "MainMenu");
        MakeButton("Button_Settings", main, "SettingsMenu", "MainMenu");

        Transform mode = MakeElement("ModeMenu", ui, false);
        MakeButton("Button_Classic", mode, "DifficultyMenu", "ModeMenu");
        MakeButton("Button_Modern", mode, "DifficultyMenu", "ModeMenu");
        Transform difficulty = MakeElement("DifficultyMenu", ui, false);
        foreach (string level in new[] { "Easy", "Normal", "Difficult" })
        {
            // Difficulty buttons hide their menu but show nothing, since show is null.
            MakeButton("Button_Diff_" + level, difficulty, null, "DifficultyMenu");
        }

        Transform levels = MakeElement("LevelMenu", ui, false);
        // Seven level buttons and seven icons share an index; m_iconDefault is a separate eighth
        // texture.
        game.m_levelStartUI = new GameObject[7];
        game.m_iconList = new Texture2D[7];
        for (int i = 0; i < 7; i++)
        {
            game.m_levelStartUI[i] = MakeButton("Button_Level" + i, levels);
            game.m_iconList[i] = MakeTexture("LevelIcon" + i);
        }
        MakeButton("Button_LevelsBack", levels, "MainMenu", "LevelMenu");
        game.m_iconDefault = MakeTexture("LevelIconNew");

        Transform pause = MakeElement("PauseMenu", ui, false);
        MakeButton("Button_Resume", pause, null, "PauseMenu");
        MakeButton("Button_AbortGame", pause);

        // CineButtons is a plain UI object, not a UIElement, so MakeButton sets no selectedButton
        // under it.
        Transform cine = Ui("CineButtons", ui).transform;
        MakeButton("ButtonSkipCine", cine);
        game.m_uiCineNextButton_IOS = MakeButton("ButtonNextCine_IOS", cine);
        game.m_uiCineNextButton_Android = MakeButton("ButtonNextCine_Android", cine);
        foreach (GameObject next in new[] { game.m_uiCineNextButton_IOS, game.m_uiCineNextButton_Android })
        {
            // Both platform buttons send the same button name, "ButtonNextCine", while their
            // object names differ; both start inactive.
            next.GetComponent<UIButton>().buttonName = "ButtonNextCine";
            next.SetActive(false);
        }

        Transform settings = MakeElement("SettingsMenu", ui, false);
        foreach (string key in s_toggleOptions)
        {
            MakeOption(key, settings, typeof(Toggle));
        }
        foreach (string key in s_sliderOptions)
        {
            MakeOption(key, settings, typeof(Slider));
        }
        // The difficulty option is a ToggleGroup holding three child toggles, built after the
        // toggles and sliders.
        MakeOption("Game_DifficultyLevel", settings, typeof(ToggleGroup), "Easy", "Normal", "Difficult");
        game.m_playlistSongName = MakeText("SongName", settings, null);
        MakeButton("Button_SettingsBack", settings, "MainMenu", "SettingsMenu");
    }

    static void BuildNotifications(Flashback1992Game game, TutorialManager tutorials, Transform ui)
    {
        Transform notes = Ui("Notifications", ui).transform;
        // Each call builds an inactive notification under Notifications; a null message becomes an
        // empty-term Localize through ??, and only TutorialUI gets an icon.
        game.m_confirmationUI = MakeNotification("ConfirmationUI", notes, "CONFIRM_ABORT", false, "ButtonAbort_QuitSave", "ButtonAbort_Quit", "ButtonAbort_Cancel");
        game.m_continueOrAbortUI = MakeNotification("ContinueOrAbortUI", notes, "CONTINUE_OR_ABORT", false, "ContinueAbort_Continue", "ContinueAbort_Quit");
        game.m_changeLevelUI = MakeNotification("ChangeLevelUI", notes, null, false, "ButtonLevel_Continue", "ButtonLevel_Cancel");
        game.m_confirmationUIForReset = MakeNotification("ConfirmationUIForReset", notes, "CONFIRM_DELETE", false, "ButtonConfirm_deleteProfile", "ButtonConfirm_CancelProfile");
        game.m_tutorialUI = MakeNotification("TutorialUI", notes, null, true, "ButtonTutorial_Close");
        // The TutorialManager and the game hold the same TutorialUI object.
        tutorials.m_tutorialUI = game.m_tutorialUI;

        // Walk is filled in directly rather than through MakeTutorial, so its level and delay keep
        // their defaults; BuildGalleries gives it an image later.
        TutorialItem walk = ScriptableObject.CreateInstance<TutorialItem>();
        walk.name = "Walk";
        walk.m_label = "TUTO_WALK_TITLE";
        walk.m_text = "TUTO_WALK_TEXT";
        walk.m_position = new Vector3(64f, 142f, 1f);
        walk.m_rangeEnter = new Vector3(8f, 8f, 0f);
        walk.m_rangeExit = new Vector3(32f, 32f, 0f);
        tutorials.m_tutorial = ScriptableObject.CreateInstance<TutorialList>();
        // Walk must stay at index 0, because BuildGalleries sets the image of m_tutorialList[0].
        tutorials.m_tutorial.m_tutorialList = new List<TutorialItem> { walk };
    }

    // Credits, street art and the gallery panels the scripts show and hide by name.
    static void BuildExtras(Transform ui, Transform prefabs)
    {
        Credits credits = Ui<Credits>("Credits", ui);
        credits.m_panel = Ui("CreditsPanel", credits.transform);
        credits.m_content = Ui("Content", credits.m_panel.transform).transform;
        // The EmptySpace entry carries no text, only its type.
        credits.m_entries = new List<Credits.CreditEntry>
        {
            MakeCredit(CreditType.Title, "Placeholder credits", null),
            MakeCredit(CreditType.TwoColumns, "Some role", "Some name"),
            MakeCredit(CreditType.EmptySpace, null, null),
            MakeCredit(CreditType.SingleColumn, "The end of the roll", null)
        };

        StreetArtManager streetArt = Make<StreetArtManager>("StreetArtManager", null);
        // The points text sits inside Panel_StreetArtPoint, an element built hidden.
        streetArt.m_panelText = MakeText("Points", MakeElement("Panel_StreetArtPoint", ui, false), null);
        streetArt.m_streetArtlist = ScriptableObject.CreateInstance<StreetArtList>();
        // A single level 0 item to start; BuildGalleries adds two more to this list.
        streetArt.m_streetArtlist.m_list = new List<StreetArtItem> { new StreetArtItem { m_level = 0, m_position = new Vector3(120f, 142f, 1f) } };
        // The prefab is built under Prefabs with stand and stop particle systems as children.
        StreetArtObject artItem = Make<StreetArtObject>("StreetArtItem", prefabs);
        artItem.m_standParticle = Make<ParticleSystem>("Stand", artItem.transform);
        artItem.m_stopParticle = Make<ParticleSystem>("Stop", artItem.transform);
        streetArt.m_itemPrefab = artItem.gameObject;

        // Both panels start hidden; BuildGalleries finds them by name and reactivates
        // Options_Gallery.
        MakeElement("Options_Gallery", ui, false);
        MakeElement("Options_GalleryPreview", ui, false);
    }

    // ---- parts ----

    /// <summary>A text; term null: plain, else with a Localize of that term ("" for one the scripts set).</summary>
    static TextMeshProUGUI MakeText(string name, Transform parent, string term)
    {
        TextMeshProUGUI text = Ui<TextMeshProUGUI>(name, parent);
        // With a null term no Localize is added; "" adds one whose term is empty.
        if (term != null)
        {
            text.gameObject.AddComponent<Localize>().m_term = term;
        }
        return text;
    }

    /// <summary>A HUD slot: GameText shows and hides its text object, a child, so it keeps running.</summary>
    static GameObject MakeHudText(string name, Transform parent, bool localized)
    {
        GameText slot = Ui<GameText>(name, parent);
        slot.m_uiObject = MakeText("Text", slot.transform, localized ? "" : null).gameObject;
        return slot.gameObject;
    }

    /// <summary>A DoozyUI panel by its element name; hidden means inactive.</summary>
    static Transform MakeElement(string name, Transform parent, bool shown)
    {
        // elementName is set to the object's own name, and shown false deactivates the object.
        UIElement element = Ui<UIElement>(name, parent);
        element.elementName = name;
        element.gameObject.SetActive(shown);
        return element.transform;
    }

    /// <summary>
    /// A DoozyUI button sending its name, showing and hiding the elements given; the first button
    /// of a panel is the one the panel selects when shown.
    /// </summary>
    static GameObject MakeButton(string name, Transform parent, string show = null, string hide = null)
    {
        UIButton button = Ui<UIButton>(name, parent, typeof(Button));
        button.buttonName = name;
        // A null show or hide gives a null array, not an empty one.
        button.m_showElements = show != null ? new[] { show } : null;
        button.m_hideElements = hide != null ? new[] { hide } : null;
        UIElement element = parent.GetComponent<UIElement>();
        // Only the first button made under a UIElement becomes its selectedButton; later buttons
        // leave it alone.
        if (element != null && element.selectedButton == null)
        {
            element.selectedButton = button.gameObject;
        }
        return button.gameObject;
    }

    /// <summary>A notification prefab (inactive, beside where its copies appear): title, message, icon, buttons.</summary>
    static GameObject MakeNotification(string name, Transform parent, string message, bool icon, params string[] buttons)
    {
        // Title and message get Localize components; buttons are added in the order given, then
        // the whole notification is deactivated.
        UINotification notification = Ui<UINotification>(name, parent);
        notification.m_title = MakeText("Title", notification.transform, "").gameObject;
        notification.m_message = MakeText("Message", notification.transform, message ?? "").gameObject;
        if (icon)
        {
            notification.m_icon = Ui<Image>("Icon", notification.transform);
        }
        foreach (string button in buttons)
        {
            MakeButton(button, notification.transform);
        }
        notification.gameObject.SetActive(false);
        return notification.gameObject;
    }

    /// <summary>
    /// An options control: the option key's UIOptionItem on a toggle, a slider or a toggle group
    /// whose toggles, children named as given, are also in its list, as the scene holds it.
    /// </summary>
    static UIOptionItem MakeOption(string key, Transform parent, Type control, params string[] groupToggles)
    {
        // Spaces in the key become underscores only in the object name.
        UIOptionItem item = Ui<UIOptionItem>("Option_" + key.Replace(' ', '_'), parent, control);
        item.m_optionKey = key;
        // Only the component given as control exists, so the other two GetComponent calls return
        // null.
        item.m_toggle = item.GetComponent<Toggle>();
        item.m_slider = item.GetComponent<Slider>();
        item.m_toggleGroup = item.GetComponent<ToggleGroup>();
        // The list is always created, so it is empty, not null, for toggles and sliders.
        item.m_toggleGroupList = new List<Toggle>();
        foreach (string name in groupToggles)
        {
            Toggle toggle = Ui<Toggle>(name, item.transform);
            // Each named toggle joins the item's ToggleGroup and its list.
            toggle.group = item.m_toggleGroup;
            item.m_toggleGroupList.Add(toggle);
        }
        return item;
    }

    /// <summary>The hints asset: one entry a cutscene text key, in a few colours (BuildCore moves and clears some).</summary>
    static CineHints MakeCineHints()
    {
        Color[] palette = { Color.white, Color.yellow, Color.green };
        CineHints hints = ScriptableObject.CreateInstance<CineHints>();
        hints.name = "CineHints";
        hints.m_OffsetMin = new Vector2[CineTextCount];
        hints.m_OffsetMax = new Vector2[CineTextCount];
        hints.m_color = new Color[CineTextCount];
        hints.m_autoOffset = new bool[CineTextCount];
        hints.m_clearPrevious = new bool[CineTextCount];
        for (int i = 0; i < CineTextCount; i++)
        {
            // Colours cycle through the palette: i = 0 white, 1 yellow, 2 green, 3 white; with 10
            // entries index 9 is white (9 % 3 = 0). Offsets stay zero and both bool arrays false.
            hints.m_color[i] = palette[i % palette.Length];
        }
        return hints;
    }

    static Playlist MakePlaylist(string name, params string[] songs)
    {
        // The songs array is copied into a new List.
        return new Playlist { m_name = name, m_songs = new List<string>(songs) };
    }

    static Credits.CreditEntry MakeCredit(CreditType type, string text, string secondText)
    {
        return new Credits.CreditEntry { m_type = type, m_text = text, m_secondText = secondText };
    }

    static Texture2D MakeTexture(string name)
    {
        // A 4x4 RGBA32 texture without mipmaps whose pixels are never set; MakeSprite uses its
        // full 4x4 rect.
        Texture2D texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        texture.name = name;
        return texture;
    }
}
