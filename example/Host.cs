// Stands in for Unity's host side: runs the player loop and does what the player, the devices and
// the screen would, one command a line (the command table of README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using DoozyUI;
using Rewired;
using SRDebugger;
using SRDebugger.Internal;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Execute runs one command line and returns what it said (null when nothing), which it also
/// writes to the output given, line by line, as it happens. Each command has its method too. A
/// word in double quotes may hold spaces ("UI Camera"). A wrong command or argument, or an object
/// that is not there, says an error line and changes nothing.
/// </summary>
public class Host
{
    [DllImport("Flashback1992")]
    static extern int StandInEngine(string line, byte[] answer, int size);

    const string Prefix = "[Host] ";

    readonly TextWriter m_output;
    readonly StringBuilder m_said = new StringBuilder();
    string[] m_scenes = new string[0];
    bool m_quit;
    HostRunner m_runner;

    public Host() : this(null)
    {
    }

    public Host(TextWriter output)
    {
        m_output = output;
    }

    /// <summary>True after quit, and once the game has asked the application to quit.</summary>
    public bool Done { get { return m_quit || PlayerLoop.QuitRequested; } }

    /// <summary>Loads the first scene, the one holding BootManager, as Unity does at start.</summary>
    public void LoadFirstScene()
    {
        SceneManager.LoadScene(Scenes.Boot);
        ReportScenes();
    }

    public string Execute(string line)
    {
        m_said.Clear();
        List<KeyValuePair<string, int>> words = Split(line ?? string.Empty);
        if (words.Count == 0 || words[0].Key.StartsWith("#"))
        {
            return null;
        }
        try
        {
            Dispatch(words, line);
        }
        catch (HostError e)
        {
            Say("error: " + e.Message);
        }
        catch (Exception e)
        {
            // A script failing under a command is logged, as Unity logs it, and the run goes on.
            Debug.LogException(e);
        }
        ReportScenes();
        return m_said.Length > 0 ? m_said.ToString().TrimEnd('\n') : null;
    }

    void Dispatch(List<KeyValuePair<string, int>> words, string line)
    {
        string command = words[0].Key;
        switch (command)
        {
            case "frames":
                Frames(ParseInt(Word(words, 1)));
                break;
            case "press":
                Press(Word(words, 1), words.Count > 2 ? ParseFloat(Word(words, 2)) : 1f);
                break;
            case "release":
                Release(Word(words, 1));
                break;
            case "pad":
                Pad(Word(words, 1));
                break;
            case "unplug":
                Unplug();
                break;
            case "mouse":
                Mouse(ParseButton(Word(words, 1)), ParseUpDown(Word(words, 2)));
                break;
            case "wheel":
                Wheel(ParseFloat(Word(words, 1)));
                break;
            case "touch":
                Touch(ParseFloat(Word(words, 1)), ParseFloat(Word(words, 2)), Word(words, 3), words.Count > 4 ? ParseInt(Word(words, 4)) : 0);
                break;
            case "tap":
                Tap(Word(words, 1));
                break;
            case "click":
                Click(Word(words, 1));
                break;
            case "send":
                Send(Word(words, 1), Word(words, 2), words.Count > 3 ? Rest(words, line, 3) : null);
                break;
            case "set":
                if (words.Count > 3)
                {
                    SetField(Word(words, 1), Word(words, 2), Word(words, 3));
                    break;
                }
                Set(Word(words, 1), Word(words, 2));
                break;
            case "engine":
                Engine(Rest(words, line, 1));
                break;
            case "sr":
                Sr(words.Count > 1 ? Word(words, 1) : null, words.Count > 2 ? Rest(words, line, 2) : null);
                break;
            case "screen":
                Screen();
                break;
            case "shot":
                Shot(Rest(words, line, 1));
                break;
            case "quit":
                Quit();
                break;
            default:
                throw new HostError("unknown command '" + command + "'");
        }
    }

    // ---- the commands ----

    /// <summary>Runs frames (fewer once the game quits), telling each scene loaded or unloaded.</summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count && !Done; i++)
        {
            PlayerLoop.RunFrame();
            ReportScenes();
        }
    }

    /// <summary>Presses an action on the keyboard, through Rewired; an axis action (Horizontal) is held at the value given.</summary>
    public void Press(string action, float axis = 1f)
    {
        ReInput.StandIn.Press(action);
        ReInput.StandIn.SetAxis(action, axis);
    }

    public void Release(string action)
    {
        ReInput.StandIn.Release(action);
        ReInput.StandIn.SetAxis(action, 0f);
    }

    /// <summary>The joystick of that hardware GUID becomes the active controller (plugged in first if it is not).</summary>
    public void Pad(string guidText)
    {
        Guid guid;
        if (!Guid.TryParse(guidText, out guid))
        {
            throw new HostError("not a GUID: " + guidText);
        }
        foreach (Joystick joystick in ReInput.controllers.Joysticks)
        {
            if (joystick.hardwareTypeGuid == guid)
            {
                ReInput.StandIn.Use(joystick);
                Say("pad " + joystick + " active");
                return;
            }
        }
        Say("pad " + ReInput.StandIn.ConnectJoystick(guid, "Gamepad " + guid) + " plugged in");
    }

    /// <summary>Disconnects the joystick plugged in last.</summary>
    public void Unplug()
    {
        if (ReInput.controllers.Joysticks.Count == 0)
        {
            throw new HostError("no joystick to unplug");
        }
        ReInput.StandIn.DisconnectJoystick();
    }

    /// <summary>A mouse button (0 left, 1 right, 2 middle) goes down or up; the mouse becomes the active controller.</summary>
    public void Mouse(int button, bool down)
    {
        Input.SetMouseButton(button, down);
        ReInput.StandIn.Use(ReInput.StandIn.Mouse);
    }

    public void Wheel(float delta)
    {
        Input.SetAxis("Mouse ScrollWheel", delta);
        ReInput.StandIn.Use(ReInput.StandIn.Mouse);
    }

    /// <summary>A finger at (x, y) in screen pixels goes down, moves or goes up: Unity's touches and the Fingers gestures get it.</summary>
    public void Touch(float x, float y, string phase, int finger)
    {
        UnityEngine.TouchPhase unityPhase;
        DigitalRubyShared.TouchPhase fingersPhase;
        switch (phase)
        {
            case "down":
                unityPhase = UnityEngine.TouchPhase.Began;
                fingersPhase = DigitalRubyShared.TouchPhase.Began;
                break;
            case "move":
                unityPhase = UnityEngine.TouchPhase.Moved;
                fingersPhase = DigitalRubyShared.TouchPhase.Moved;
                break;
            case "up":
                unityPhase = UnityEngine.TouchPhase.Ended;
                fingersPhase = DigitalRubyShared.TouchPhase.Ended;
                break;
            default:
                throw new HostError("touch phase is down, move or up, not '" + phase + "'");
        }
        Input.SetTouch(finger, new Vector2(x, y), unityPhase);
        DigitalRubyShared.FingersScript.Instance.AddTouch(finger, x, y, fingersPhase);
        ReInput.StandIn.Use(ReInput.StandIn.Touch);
    }

    /// <summary>A finger taps the object (the Fingers gestures see it as the object under the finger).</summary>
    public void Tap(string name)
    {
        GameObject target = Find(name);
        DigitalRubyShared.FingersScript.Instance.Tap(target);
        ReInput.StandIn.Use(ReInput.StandIn.Touch);
        Say("tap " + PathOf(target));
    }

    /// <summary>
    /// Clicks the shown DoozyUI button of that button name (or object name), or a shown Unity
    /// button of that name. With none shown, the click is sent to UIManager by name, as a button
    /// elsewhere (a gamepad shortcut) would send it.
    /// </summary>
    public void Click(string name)
    {
        foreach (UIButton button in Object.FindObjectsOfType<UIButton>())
        {
            if (button.buttonName == name || button.name == name)
            {
                ClickObject(button.gameObject);
                return;
            }
        }
        GameObject go = FindActive(name);
        if (go != null && go.GetComponent<Button>() != null)
        {
            ClickObject(go);
            return;
        }
        Say("click " + name + " (no such button shown: sent by name)");
        UIManager.SendButtonClick(name);
    }

    /// <summary>SendMessage to an active object; the argument is converted to what the receiving method takes.</summary>
    public void Send(string name, string method, string argument)
    {
        GameObject target = Find(name);
        if (argument == null)
        {
            Say("send " + method + " to " + PathOf(target));
            target.SendMessage(method);
            return;
        }
        object value = ConvertArgument(target, method, argument);
        Say("send " + method + "(" + Format(value) + ") to " + PathOf(target));
        target.SendMessage(method, value);
    }

    /// <summary>A user moves a slider to the value, or clicks a toggle that is not at the value (on/off, true/false, 1/0).</summary>
    public void Set(string name, string value)
    {
        GameObject target = Find(name);
        Slider slider = target.GetComponent<Slider>();
        Toggle toggle = target.GetComponent<Toggle>();
        if (slider != null)
        {
            slider.value = ParseFloat(value);
            Say("set " + PathOf(target) + " slider=" + Format(slider.value));
        }
        else if (toggle != null)
        {
            if (toggle.isOn != ParseBool(value))
            {
                ClickObject(target);
            }
            Say("set " + PathOf(target) + " toggle=" + (toggle.isOn ? "on" : "off"));
        }
        else
        {
            throw new HostError(PathOf(target) + " has no slider or toggle");
        }
    }

    /// <summary>The inspector's part: sets the public field of that name on a component of the object.</summary>
    public void SetField(string name, string field, string value)
    {
        GameObject target = Find(name);
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            FieldInfo info = script.GetType().GetField(field);
            if (info != null)
            {
                info.SetValue(script, ConvertTo(value, info.FieldType));
                Say("set " + PathOf(target) + " " + script.GetType().Name + "." + field + "=" + Format(info.GetValue(script)));
                return;
            }
        }
        throw new HostError(PathOf(target) + " has no component with a public field " + field);
    }

    /// <summary>A line to the engine stand-in's control port; returns and says its answer.</summary>
    public string Engine(string line)
    {
        byte[] answer = new byte[16384];
        int rc = StandInEngine(line, answer, answer.Length);
        int length = Array.IndexOf(answer, (byte)0);
        string text = Encoding.UTF8.GetString(answer, 0, length < 0 ? answer.Length : length);
        Say("engine: " + text + (rc == 2 ? " (truncated)" : string.Empty));
        return text;
    }

    /// <summary>The debug options panel: no member lists it, a member alone reads it (or presses its button), a value sets it.</summary>
    public void Sr(string member, string value)
    {
        string result;
        try
        {
            result = member == null ? OptionsPanel.Describe() : OptionsPanel.Run(member, value);
        }
        catch (ArgumentException e)
        {
            throw new HostError(e.Message);
        }
        foreach (string line in result.Split('\n'))
        {
            if (line.Trim().Length > 0)
            {
                Say("sr: " + line.TrimEnd('\r'));
            }
        }
    }

    /// <summary>Says the active UI: each active object with a text, toggle, slider, image or button, by path, with its values.</summary>
    public void Screen()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
        {
            string values = Describe(go);
            if (values != null)
            {
                lines.Add(PathOf(go) + ": " + values);
            }
        }
        Say("screen: " + lines.Count + " objects, scenes " + string.Join(", ", PlayerLoop.LoadedScenes));
        foreach (string line in lines)
        {
            Say("  " + line);
        }
    }

    /// <summary>Writes the screen as PNG through SRDebugger's bug-report capture (it runs to the end of the next frame).</summary>
    public void Shot(string file)
    {
        if (string.IsNullOrEmpty(file))
        {
            throw new HostError("shot needs a file name");
        }
        BugReportScreenshotUtil.ScreenshotData = null;
        Runner().StartCoroutine(BugReportScreenshotUtil.ScreenshotCaptureCo());
        for (int i = 0; i < 3 && BugReportScreenshotUtil.ScreenshotData == null && !Done; i++)
        {
            Frames(1);
        }
        byte[] png = BugReportScreenshotUtil.ScreenshotData;
        if (png == null)
        {
            throw new HostError("no screenshot was taken");
        }
        try
        {
            File.WriteAllBytes(file, png);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            throw new HostError("cannot write " + file + ": " + e.Message);
        }
        Say("shot " + file + " (" + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + ", " + png.Length + " bytes)");
    }

    /// <summary>Ends the run: the loop stops and the program returns (the game gets no quit message).</summary>
    public void Quit()
    {
        m_quit = true;
        Say("quit");
    }

    // ---- helpers ----

    void Say(string text)
    {
        m_said.Append(Prefix).Append(text).Append('\n');
        if (m_output != null)
        {
            m_output.WriteLine(Prefix + text);
            m_output.Flush();
        }
    }

    void ReportScenes()
    {
        string[] now = PlayerLoop.LoadedScenes;
        foreach (string scene in m_scenes)
        {
            if (Array.IndexOf(now, scene) < 0)
            {
                Say("scene " + scene + " unloaded (frame " + Time.frameCount + ")");
            }
        }
        foreach (string scene in now)
        {
            if (Array.IndexOf(m_scenes, scene) < 0)
            {
                Say("scene " + scene + " loaded (frame " + Time.frameCount + ")");
            }
        }
        m_scenes = now;
    }

    MonoBehaviour Runner()
    {
        if (m_runner == null)
        {
            GameObject go = new GameObject("Host");
            Object.DontDestroyOnLoad(go);
            m_runner = go.AddComponent<HostRunner>();
        }
        return m_runner;
    }

    static GameObject Find(string name)
    {
        GameObject go = FindActive(name);
        if (go == null)
        {
            throw new HostError("no active object '" + name + "'");
        }
        return go;
    }

    /// <summary>An active object by name or path; NAME#N is the Nth active object of that name (copies of one prefab).</summary>
    static GameObject FindActive(string name)
    {
        int hash = name.LastIndexOf('#');
        int nth;
        if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out nth))
        {
            return GameObject.Find(name);
        }
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
        {
            if (go.name == name.Substring(0, hash) && --nth == 0)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>A pointer click as the EventSystem gives it: the object is selected, then its click handlers run.</summary>
    void ClickObject(GameObject go)
    {
        Selectable selectable = go.GetComponent<Selectable>();
        if (selectable != null && !selectable.interactable)
        {
            Say("click " + PathOf(go) + " (not interactable)");
            return;
        }
        Say("click " + PathOf(go));
        if (selectable != null)
        {
            selectable.Select();
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.clickTime = Time.unscaledTime;
        IPointerClickHandler[] handlers = go.GetComponents<IPointerClickHandler>();
        foreach (IPointerClickHandler handler in handlers)
        {
            handler.OnPointerClick(data);
        }
        UIButton button = go.GetComponent<UIButton>();
        if (handlers.Length == 0 && button != null)
        {
            button.Click();
        }
    }

    /// <summary>The argument as the first one-parameter method of that name on the object's scripts takes it; else as text.</summary>
    static object ConvertArgument(GameObject target, string method, string argument)
    {
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == method && ps.Length == 1)
                    {
                        return ConvertTo(argument, ps[0].ParameterType);
                    }
                }
            }
        }
        return argument;
    }

    static object ConvertTo(string text, Type type)
    {
        if (type == typeof(string) || type == typeof(object))
        {
            return text;
        }
        if (type == typeof(GameObject))
        {
            return Find(text);
        }
        if (type == typeof(bool))
        {
            return ParseBool(text);
        }
        try
        {
            return type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            throw new HostError("'" + text + "' is not a " + type.Name);
        }
    }

    /// <summary>The values of an object's UI components, or null when it has none.</summary>
    static string Describe(GameObject go)
    {
        List<string> parts = new List<string>();
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        RawImage raw = go.GetComponent<RawImage>();
        Toggle toggle = go.GetComponent<Toggle>();
        Slider slider = go.GetComponent<Slider>();
        Button button = go.GetComponent<Button>();
        if (tmp != null)
        {
            parts.Add("text=\"" + tmp.text.Replace("\n", "\\n") + "\"" + ColorOf(tmp.color) + Off(tmp));
        }
        if (text != null)
        {
            parts.Add("text=\"" + text.text.Replace("\n", "\\n") + "\"" + ColorOf(text.color) + Off(text));
        }
        if (image != null)
        {
            parts.Add("image" + (image.overrideSprite != null ? " sprite=" + image.overrideSprite.name : string.Empty)
                + (image.fillAmount < 1f ? " fill=" + Format(image.fillAmount) : string.Empty) + ColorOf(image.color) + Off(image));
        }
        if (raw != null)
        {
            parts.Add("rawimage" + (raw.texture != null ? " texture=" + raw.texture.name : string.Empty) + Off(raw));
        }
        if (toggle != null)
        {
            parts.Add("toggle=" + (toggle.isOn ? "on" : "off"));
        }
        if (slider != null)
        {
            parts.Add("slider=" + Format(slider.value));
        }
        if (button != null)
        {
            parts.Add(button.interactable ? "button" : "button (not interactable)");
        }
        if (parts.Count == 0)
        {
            return null;
        }
        EventSystem system = EventSystem.current;
        if (system != null && system.currentSelectedGameObject == go)
        {
            parts.Add("selected");
        }
        return string.Join(" ", parts);
    }

    static string ColorOf(Color c)
    {
        if (c.r == 1f && c.g == 1f && c.b == 1f && c.a == 1f)
        {
            return string.Empty;
        }
        return " color=(" + Format(c.r) + "," + Format(c.g) + "," + Format(c.b) + "," + Format(c.a) + ")";
    }

    static string Off(Behaviour b)
    {
        return b.enabled ? string.Empty : " (disabled)";
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static string Format(object value)
    {
        if (value is float)
        {
            return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    // Words with their start in the line; a word in double quotes may hold spaces.
    static List<KeyValuePair<string, int>> Split(string line)
    {
        List<KeyValuePair<string, int>> words = new List<KeyValuePair<string, int>>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i]))
            {
                i++;
                continue;
            }
            int start = i;
            if (line[i] == '"')
            {
                int end = line.IndexOf('"', i + 1);
                end = end < 0 ? line.Length : end;
                words.Add(new KeyValuePair<string, int>(line.Substring(i + 1, end - i - 1), start));
                i = end + 1;
                continue;
            }
            while (i < line.Length && !char.IsWhiteSpace(line[i]))
            {
                i++;
            }
            words.Add(new KeyValuePair<string, int>(line.Substring(start, i - start), start));
        }
        return words;
    }

    static string Word(List<KeyValuePair<string, int>> words, int index)
    {
        if (index >= words.Count)
        {
            throw new HostError(words[0].Key + ": argument " + index + " is missing");
        }
        return words[index].Key;
    }

    // The line from word index on, as written (quotes around a lone word removed).
    static string Rest(List<KeyValuePair<string, int>> words, string line, int index)
    {
        if (index >= words.Count)
        {
            throw new HostError(words[0].Key + ": argument " + index + " is missing");
        }
        if (index == words.Count - 1)
        {
            return words[index].Key;
        }
        return line.Substring(words[index].Value).Trim();
    }

    static int ParseInt(string text)
    {
        int value;
        if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            throw new HostError("not a whole number: " + text);
        }
        return value;
    }

    static float ParseFloat(string text)
    {
        float value;
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            throw new HostError("not a number: " + text);
        }
        return value;
    }

    static bool ParseBool(string text)
    {
        int index = Array.IndexOf(new[] { "off", "on", "false", "true", "0", "1" }, text.ToLowerInvariant());
        if (index < 0)
        {
            throw new HostError("not on/off: " + text);
        }
        return index % 2 == 1;
    }

    static int ParseButton(string text)
    {
        int button = Array.IndexOf(new[] { "left", "right", "middle" }, text);
        if (button < 0 && !int.TryParse(text, out button) || button < 0 || button > 2)
        {
            throw new HostError("mouse button is 0/left, 1/right or 2/middle, not '" + text + "'");
        }
        return button;
    }

    static bool ParseUpDown(string text)
    {
        if (text != "down" && text != "up")
        {
            throw new HostError("mouse state is down or up, not '" + text + "'");
        }
        return text == "down";
    }
}

/// <summary>A command the host cannot run: a wrong command, argument or object.</summary>
public class HostError : Exception
{
    public HostError(string message) : base(message)
    {
    }
}

/// <summary>The host's own object, on which it runs the coroutines it starts (the screenshot).</summary>
public class HostRunner : MonoBehaviour
{
}
