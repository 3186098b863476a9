// Replacement for the SRDebugger package: only the members the game's scripts call.
using SRDebugger;
using SRDebugger.Services;
using SRF.Service;
using UnityEngine;

/// <summary>
/// Init starts the debugger once, when the settings enable it: it makes its console service, and
/// the options panel (SRDebugger.OptionsPanel) is the host's to use.
/// </summary>
public static class SRDebug
{
    private static bool s_initialized;

    static SRDebug()
    {
        PlayerLoop.OnReset += () => s_initialized = false;
    }

    public static bool IsInitialized
    {
        get { return s_initialized; }
    }

    public static void Init()
    {
        if (s_initialized || !Settings.Instance.IsEnabled)
        {
            return;
        }
        s_initialized = true;
        SRServiceManager.GetService<IConsoleService>();
        Debug.Log("[SRDebugger] Initialized");
    }
}
