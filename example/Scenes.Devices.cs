// The Flashback scene's part for the device-aware UI, the jukebox, the game FSM's hide-all state and
// the small components: a controls screen whose prompts, pad pictures and selection follow the
// device, the jukebox and cloud toggle of the settings, as the scene file holds them.
using DoozyUI;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The pads the controls screen has a picture of: a PS4 pad, then another make.</summary>
    public static readonly string[] PadGuids = { "c3ad3cad-c7cf-4ca8-8c2e-e3df8d9960bb", "5e1c0a7d-3b2f-4c11-9d0e-7a6b5c4d3e2f" };

    static void BuildDevices(Flashback1992Game game, Transform ui)
    {
        // A computer starts with keyboard prompts, until another device is used.
        UnityEngine.Object.FindObjectOfType<keyboardPadSwitchManager>().m_keyboard = true;
        Make("PLMManager", null, typeof(PLMManager));
        GameObject.Find("UI Camera").AddComponent<FilterBehavior>().shader = Shader.Find("Hidden/Filter");
        ui.Find("Options_Gallery").gameObject.AddComponent<GalleryMenu>();
        // The FSM's HIDE_ALL event hides every panel, then it goes back to following the game.
        PlayMakerFSM fsm = game.GetComponent<PlayMakerFSM>();
        fsm.AddAction<HideAllElements>("HideAll");
        fsm.AddTransition("Game", "HIDE_ALL", "HideAll");
        fsm.AddTransition("HideAll", "FINISHED", "Game");

        // The controls screen, from the main menu.
        MakeButton("Button_Controls", ui.Find("MainMenu"), "ControlsMenu", "MainMenu");
        Transform controls = MakeElement("ControlsMenu", ui, false);
        MakeButton("Button_ControlsBack", controls, "MainMenu", "ControlsMenu");
        KeyboardStickSelector prompts = Ui<KeyboardStickSelector>("Prompts", controls);
        prompts.m_keyboarInterface = MakeText("Keyboard", prompts.transform, "PROMPT_NEXT").gameObject;
        prompts.m_gamepadInterface = MakeText("Gamepad", prompts.transform, "PROMPT_NEXT").gameObject;
        prompts.m_mouseInterface = MakeText("Mouse", prompts.transform, "PROMPT_NEXT").gameObject;
        JoystickImageSelect pads = prompts.m_gamepadInterface.AddComponent<JoystickImageSelect>();
        pads.m_guid = PadGuids;
        pads.m_imageList = new Image[0];
        pads.m_objectList = new[] { Ui("PadPS4", pads.transform, typeof(Image)), Ui("PadOther", pads.transform, typeof(Image)) };
        pads.m_defaultObject = Ui("PadUnknown", pads.transform, typeof(Image));
        GameObject hint = Ui("HintPanel", controls, typeof(Image), typeof(HideTransitionner));
        MakeText("Hint", hint.transform, "TUTO_WALK_TEXT").gameObject.AddComponent<PlatformTMProScale>().m_ScaleOnStandaloneWin = true;
        HideUI hide = Ui<HideUI>("Button_HideHint", controls, typeof(Button));
        hide.m_HuiToHide = hint;
        hide.GetComponent<Button>().onClick.AddListener(hide.doHide);

        ScrollRect pages = Ui<ScrollRect>("Pages", controls, typeof(ScrollRectPosition));
        pages.content = (RectTransform)Ui("Content", pages.transform).transform;
        for (int i = 1; i <= 4; i++)
        {
            Ui<Button>("Page" + i, pages.content);
        }
        SelectFirstButtonForGamepad first = controls.gameObject.AddComponent<SelectFirstButtonForGamepad>();
        first.m_uiButton = pages.content.GetChild(0).gameObject;
        first.m_uiElement = controls.GetComponent<UIElement>();

        Transform help = Ui<PlatformSelectorUI>("PlatformHelp", controls).transform;
        MakeText("Help_STANDALONE_WIN", help, null).gameObject.AddComponent<FirstSelectedButton>().m_button = controls.Find("Button_ControlsBack").gameObject;
        MakeText("Help_PLATFORM_TOUCH", help, null);
        MakeText("Help_default", help, null);

        // Pad shortcut: the skip button of the cutscenes.
        ui.Find("CineButtons/ButtonSkipCine").gameObject.AddComponent<RewiredButtonClick>().m_buttonEvent = "SkipCine";

        // The settings: the jukebox under the song name, and the cloud save toggle.
        Transform settings = ui.Find("SettingsMenu");
        Ui<CloudUISelect>("CloudSave", settings, typeof(Toggle));
        jukeboxPlayButton jukebox = Ui<jukeboxPlayButton>("Jukebox", settings);
        jukebox.m_playlist = game.m_playlistController;
        jukebox.m_playSprite = MakeSprite("JukeboxPlay");
        jukebox.m_forwardSprite = MakeSprite("JukeboxForward");
        jukebox.m_buttonImage = Ui<Image>("JukeboxPlay", jukebox.transform, typeof(Button));
        jukebox.m_buttonImage.sprite = jukebox.m_playSprite;
        jukebox.m_buttonImage.GetComponent<Button>().onClick.AddListener(jukebox.startPlaylist);
        Ui<Button>("JukeboxNext", jukebox.transform).onClick.AddListener(jukebox.Play);
        Ui<Button>("JukeboxRestart", jukebox.transform).onClick.AddListener(jukebox.restartPlaylist);
        Ui<Button>("JukeboxStop", jukebox.transform).onClick.AddListener(jukebox.stop);
    }
}
