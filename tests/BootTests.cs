// The boot, from the first scene through Movie to Flashback.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootPlaysMovieThenFadesToFlashbackAndUnloadsMovie()
    {
        List<string> steps = new List<string>();
        float maxAlpha = 0f;
        string last = "";
        // Advances one frame at a time, up to 300 frames, until only Flashback is loaded. It
        // records each change in the list of loaded scenes and the highest alpha the fade image
        // reaches.
        for (int i = 0; i < 300 && last != Scenes.Flashback; i++)
        {
            m_host.Frames(1);
            string now = string.Join(",", PlayerLoop.LoadedScenes);
            if (now != last)
            {
                steps.Add(now);
                last = now;
            }
            GameObject fade = GameObject.Find("RainFadeImage");
            if (fade != null)
            {
                maxAlpha = Mathf.Max(maxAlpha, fade.GetComponent<Image>().color.a);
            }
        }
        // Movie alone until the video ends, both while Flashback fades in, then Flashback alone.
        Assert.Equal(new[] { Scenes.Movie, Scenes.Movie + "," + Scenes.Flashback, Scenes.Flashback }, steps);
        // The fade image must reach full opacity on some frame, so the fade covered the scene
        // change.
        Assert.True(maxAlpha >= 1f);
        Assert.NotNull(Game);
    }

    [Fact]
    public void BootGoesOnWithoutTheFadeImage()
    {
        for (int i = 0; i < 300 && GameObject.Find("RainFadeImage") == null; i++)
        {
            m_host.Frames(1);
        }
        // Waits until the fade image exists, then destroys it before the boot finishes. Boot must
        // still reach a game.
        Object.DestroyImmediate(GameObject.Find("RainFadeImage"));
        Boot();
        Assert.NotNull(Game);
    }
}
