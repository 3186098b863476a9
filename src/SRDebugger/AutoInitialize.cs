/*
 * Starts the debugger automatically in two stages, both skipped when settings disable it. Before
 * the first scene loads, it requests the console service; after that scene loads, it runs the full
 * initialization.
 */
namespace SRDebugger
{
    using Internal;
    using SRF;
    using SRF.Service;
    using Services;
    using UnityEngine;

    /// <summary>
    /// SRDebugger auto initializer.
    /// </summary>
    public static class AutoInitialize
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void OnLoadBeforeScene()
        {
            if (Settings.Instance.IsEnabled == false)
            {
                return;
            }

            // The returned service is discarded, so the call is made only for its side effect.
            SRServiceManager.GetService<IConsoleService>();
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void OnLoad()
        {
            if (Settings.Instance.IsEnabled == false)
            {
                return;
            }

            SRDebug.Init();
        }
    }
}
