/*
 * Captures the whole screen as PNG bytes into a shared static field, warning when it replaces an
 * earlier capture. It must run as a coroutine so that pixels are read only after the frame
 * finishes rendering.
 */
namespace SRDebugger.Internal
{
    using System.Collections;
    using UnityEngine;
    using System.Collections.Generic;

    public class BugReportScreenshotUtil
    {
        public static byte[] ScreenshotData;

        public static IEnumerator ScreenshotCaptureCo()
        {
            if (ScreenshotData != null)
            {
                Debug.LogWarning("[SRDebugger] Warning, overriding existing screenshot data.");
            }

            yield return new WaitForEndOfFrame();

            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            ScreenshotData = tex.EncodeToPNG();
            // Only the encoded bytes are kept, so the texture is freed at once.
            Object.Destroy(tex);
        }
    }
}
