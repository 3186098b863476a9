// Base of the tests: each test starts from a reset world and a reset engine, with its own
// persistent-data folder, boots the example's scenes as the start does, and ends by resetting.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly Host m_host = new Host();
    /// <summary>Every line the game logged, and the errors among them.</summary>
    protected readonly List<string> m_log = new List<string>();
    protected readonly List<string> m_errors = new List<string>();
    protected readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "fbtest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(m_dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_dataPath);
        PlayerLoop.OnLog += OnLog;
        Start();
    }

    void OnLog(string level, string message)
    {
        m_log.Add(message);
        if (level == "Error" || level == "Exception")
        {
            m_errors.Add(message);
        }
    }

    void Start()
    {
        PlayerLoop.Reset();
        m_host.Engine("reset");
        Scenes.Register();
        m_host.LoadFirstScene();
    }

    /// <summary>The game started again on the same persistent data, as a new run of the program.</summary>
    protected void Restart()
    {
        Start();
        Boot();
    }

    /// <summary>Boots and starts a game from the menus, as a player does: profile 1, a preset, a difficulty.</summary>
    protected void Play(string preset = "Button_Modern", string difficulty = "Button_Diff_Normal")
    {
        Boot();
        m_host.Click("Button_Profile1");
        m_host.Click(preset);
        m_host.Click(difficulty);
        m_host.Frames(3);
        Assert.Equal(0, EngineInt("state"));
    }

    /// <summary>Runs the boot until the Flashback scene is the only one and the engine is at its menu.</summary>
    protected void Boot()
    {
        for (int i = 0; i < 300 && !(PlayerLoop.LoadedScenes.Length == 1 && PlayerLoop.LoadedScenes[0] == Scenes.Flashback); i++)
        {
            m_host.Frames(1);
        }
        Assert.Equal(new[] { Scenes.Flashback }, PlayerLoop.LoadedScenes);
    }

    /// <summary>Takes the game out of the frame's OnApplicationQuit, which would end the test process.</summary>
    protected class QuitGuard : MonoBehaviour
    {
        void LateUpdate()
        {
            if (PlayerLoop.QuitRequested)
            {
                gameObject.SetActive(false);
            }
        }
    }

    protected static Flashback1992Game Game
    {
        get { return Flashback1992Game.Instance; }
    }

    /// <summary>The text of the active object at that path.</summary>
    protected static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<TMPro.TMP_Text>().text;
    }

    protected static OptionsManager Options
    {
        get { return OptionsManager.Instance; }
    }

    /// <summary>The engine stand-in's state, from its `show` line.</summary>
    protected Dictionary<string, string> EngineState()
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string pair in m_host.Engine("show").Split(' '))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0)
            {
                values[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }
        }
        return values;
    }

    protected int EngineInt(string key)
    {
        return int.Parse(EngineState()[key]);
    }

    public void Dispose()
    {
        PlayerLoop.OnLog -= OnLog;
        PlayerLoop.Reset();
        m_host.Engine("reset");
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        Directory.Delete(m_dataPath, true);
    }
}
