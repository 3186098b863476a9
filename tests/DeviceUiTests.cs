// The device-aware UI: prompts, pad pictures, selection and shortcuts follow the device.
using System.Collections.Generic;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Switches input between keyboard, pads and mouse and checks that the prompts, sprites, pad
/// pictures, selection, scrolling and pad shortcut follow the device last used. Shown reads which
/// children of an object are active, Selected reads the event system's selection, and Tap drives
/// the SkipCine shortcut. Frame counts are set around the screens' delays, at thirty frames a
/// second.
/// </summary>
public class DeviceUiTests : CoreTest
{
    /// <summary>
    /// A GUID not in Scenes.PadGuids, so the UI treats it as a pad of unknown make.
    /// </summary>
    const string OtherPad = "11111111-2222-3333-4444-555555555555";

    static GameObject At(string path)
    {
        return GameObject.Find(path);
    }

    /// <summary>The names of the active children of an object.</summary>
    static string Shown(string path)
    {
        List<string> names = new List<string>();
        Transform parent = At(path).transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeSelf)
            {
                names.Add(parent.GetChild(i).name);
            }
        }
        // Names in child order, joined with commas; an empty string when no child is active.
        return string.Join(",", names);
    }

    static GameObject Selected
    {
        get { return EventSystem.current.currentSelectedGameObject; }
    }

    [Fact]
    public void ControlsScreenFollowsKeyboardThenPadsThenMouse()
    {
        Boot();
        // A key used before the screen opens: no button is selected.
        m_host.Press("kShift");
        m_host.Click("Button_Controls");
        m_host.Frames(3);
        Assert.Equal("Keyboard", Shown("Prompts"));
        Assert.Null(Selected);
        Assert.Equal("Press <sprite=\"kbMouseSA\" index=66> to go on", Text("Prompts/Keyboard"));
        Assert.Equal("Hold <sprite=\"kbMouseSA\" index=93> or <sprite=\"kbMouseSA\" index=95> to walk", Text("Hint"));
        // A PS4 pad: its prompts everywhere, its picture, the first page selected and scrolled to.
        m_host.Pad(Scenes.PadGuids[0]);
        m_host.Frames(3);
        Assert.Equal("Gamepad", Shown("Prompts"));
        Assert.Equal("PadPS4", Shown("Prompts/Gamepad"));
        Assert.Equal("Press <sprite=\"PS4_X1_SA\" index=8> to go on", Text("Prompts/Gamepad"));
        Assert.Equal("Hold <sprite=\"PS4_X1_SA\" index=19> or <sprite=\"PS4_X1_SA\" index=20> to walk", Text("Hint"));
        // A pad selects Page1; selecting Page3 of four scrolls the pages to 2/3, the third of
        // three steps.
        Assert.Equal(At("Page1"), Selected);
        At("Page3").GetComponent<Button>().Select();
        m_host.Frames(1);
        Assert.Equal(2f / 3f, At("Pages").GetComponent<ScrollRect>().horizontalNormalizedPosition, 4);
        // A pad of an unknown make: the other pads' prompts, the default picture.
        m_host.Unplug();
        m_host.Pad(OtherPad);
        m_host.Frames(1);
        Assert.Equal("PadUnknown", Shown("Prompts/Gamepad"));
        Assert.Equal("Press <sprite=\"PS4_X1_SA\" index=0> to go on", Text("Prompts/Gamepad"));
        // A mouse click switches to the mouse prompts, and the localizer then has no value for
        // BUTTON_NONE.
        m_host.Mouse(0, true);
        m_host.Frames(1);
        Assert.Equal("Mouse", Shown("Prompts"));
        Assert.Equal("Press <sprite=\"MobileSprites\" index=0> to go on", Text("Prompts/Mouse"));
        Assert.Null(Object.FindObjectOfType<FlashbackGlobalLocalizer>().GetParameterValue("BUTTON_NONE"));
    }

    [Fact]
    public void MousePromptsStayTenSecondsAfterTheKeyboardAndAPadTurnsModernTouchOff()
    {
        Boot();
        m_host.Click("Button_Controls");
        Singleton<OptionsManager>.Instance.SetKey("ModernTouchMode", true);
        m_host.Mouse(0, true);
        m_host.Frames(1);
        m_host.Press("kLeft");
        // After a key, the mouse prompts hold for ten seconds: 290 frames keep them, and 20 more,
        // 310 in all and past 300, switch to the keyboard.
        m_host.Frames(290);
        Assert.Equal("Mouse", Shown("Prompts"));
        m_host.Frames(20);
        Assert.Equal("Keyboard", Shown("Prompts"));
        // The keyboard leaves ModernTouchMode on; a pad turns it off.
        Assert.True(Singleton<OptionsManager>.Instance.GetKey<bool>("ModernTouchMode"));
        m_host.Pad(OtherPad);
        m_host.Frames(1);
        Assert.Equal("Gamepad", Shown("Prompts"));
        Assert.False(Singleton<OptionsManager>.Instance.GetKey<bool>("ModernTouchMode"));
    }

    [Fact]
    public void PadSelectionWaitsItsDelayAndTheKeyboardLeavesSelectionAndScroll()
    {
        Boot();
        // With a one-second start delay, the Back button is still selected at 25 frames and Page1
        // at 35.
        At("Canvas").transform.Find("ControlsMenu").GetComponent<SelectFirstButtonForGamepad>().m_startDelay = 1f;
        m_host.Pad(OtherPad);
        m_host.Click("Button_Controls");
        m_host.Frames(25);
        Assert.Equal(At("Button_ControlsBack"), Selected);
        m_host.Frames(10);
        Assert.Equal(At("Page1"), Selected);
        // After a key, the selection made by hand stays and the scroll is left at 0.
        m_host.Press("kLeft");
        At("Page4").GetComponent<Button>().Select();
        m_host.Frames(40);
        Assert.Equal(At("Page4"), Selected);
        Assert.Equal(0f, At("Pages").GetComponent<ScrollRect>().horizontalNormalizedPosition);
    }

    void Tap()
    {
        // Three frames per tap: two held, one after release.
        m_host.Press("SkipCine");
        m_host.Frames(2);
        m_host.Release("SkipCine");
        m_host.Frames(1);
    }

    [Fact]
    public void PadShortcutClicksOnceAHalfSecondAndNotWhileClicksAreDisabled()
    {
        Boot();
        GameObject skip = At("ButtonSkipCine");
        List<string> clicks = new List<string>();
        UIManager.OnButtonClick += clicks.Add;
        // Three taps span nine frames, inside the half second of fifteen, so only the first one
        // clicks.
        for (int i = 0; i < 3; i++)
        {
            Tap();
        }
        Assert.Single(clicks);
        m_host.Frames(10);
        UIManager.buttonClicksDisabled = true;
        // With clicks disabled the tap is dropped; once they are enabled again, more than fifteen
        // frames have passed since the first click, so the next tap counts.
        Tap();
        Assert.Single(clicks);
        UIManager.buttonClicksDisabled = false;
        Tap();
        // Disabled and enabled again in its half second, the button is free at once.
        skip.SetActive(false);
        skip.SetActive(true);
        Tap();
        UIManager.OnButtonClick -= clicks.Add;
        Assert.Equal(new[] { "ButtonSkipCine", "ButtonSkipCine", "ButtonSkipCine" }, clicks);
    }

    [Fact]
    public void PadPicturesFromAnImageListAndAnUnknownPadWithoutDefaultChangesNothing()
    {
        Boot();
        JoystickImageSelect select = new GameObject("Pictures").AddComponent<JoystickImageSelect>();
        Image first = new GameObject("First").AddComponent<Image>();
        Image second = new GameObject("Second").AddComponent<Image>();
        select.m_guid = Scenes.PadGuids;
        select.m_imageList = new[] { first, second };
        select.m_objectList = new GameObject[0];
        // Pad 1 shows the second image; the unknown pad that follows, with no default listed,
        // leaves that state as it was.
        m_host.Pad(Scenes.PadGuids[1]);
        m_host.Frames(2);
        m_host.Unplug();
        m_host.Pad(OtherPad);
        m_host.Frames(2);
        Assert.Equal(new[] { false, true }, new[] { first.gameObject.activeSelf, second.gameObject.activeSelf });
    }

    [Fact]
    public void PlatformHelpShowsTheWindowsChildsElseTheDefaultOnesAndTextsScaleOnWindows()
    {
        Boot();
        m_host.Click("Button_Controls");
        m_host.Frames(1);
        Assert.Equal("Help_STANDALONE_WIN", Shown("PlatformHelp"));
        Assert.Equal(At("Button_ControlsBack"), At("ControlsMenu").GetComponent<UIElement>().selectedButton);
        GameObject panel = new GameObject("Panel", typeof(UIElement));
        // The panel is inactive while its children and PlatformSelectorUI are added, so the
        // selector finds all four children when the panel is shown.
        panel.SetActive(false);
        foreach (string name in new[] { "Help_PLATFORM_TOUCH", "Help_default", "Other", "default_2" })
        {
            new GameObject(name).transform.SetParent(panel.transform, false);
        }
        panel.AddComponent<PlatformSelectorUI>();
        panel.SetActive(true);
        // With no Windows help child, the two default children stay active and Help_PLATFORM_TOUCH
        // and Other are hidden.
        Assert.Equal("Help_default,default_2", Shown("Panel"));
        TextMeshProUGUI hint = At("Hint").GetComponent<TextMeshProUGUI>();
        Assert.Equal(new[] { 1f, 18f, 50f }, new[] { hint.enableAutoSizing ? 1f : 0f, hint.fontSizeMin, hint.fontSizeMax });
        TextMeshProUGUI text = new GameObject("Title").AddComponent<TextMeshProUGUI>();
        // A fixed size turns auto-sizing off and sets the font size after one frame, while the
        // Windows hint keeps auto-sizing between 18 and 50.
        text.gameObject.AddComponent<PlatformTMProScale>().m_fixedSize = 30f;
        m_host.Frames(1);
        Assert.Equal(new[] { 0f, 30f }, new[] { text.enableAutoSizing ? 1f : 0f, text.fontSize });
    }

    [Fact]
    public void CloudToggleMirrorsTheGameAndAStandaloneSaveRefusesIt()
    {
        Boot();
        m_host.Click("Button_Settings");
        m_host.Set("CloudSave", "on");
        // The same click given twice is taken once.
        At("CloudSave").GetComponent<CloudUISelect>().OnPointerClick(new PointerEventData(EventSystem.current) { clickTime = Time.unscaledTime });
        m_host.Frames(1);
        // The toggle ends off and the refusal is logged once: a standalone save does not take
        // cloud save.
        Assert.False(At("CloudSave").GetComponent<Toggle>().isOn);
        Assert.Single(m_log.FindAll(line => line == "PlatformSave not set to mobile"));
        // The toggle reflects the game's flag on the next frame.
        Game.m_cloudSaveGame = true;
        m_host.Frames(1);
        Assert.True(At("CloudSave").GetComponent<Toggle>().isOn);
    }
}
