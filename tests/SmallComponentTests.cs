// The small components and the platform back ends, as their code says.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallComponentTests : CoreTest
{
    [Fact]
    public void HideButtonHidesTheHintWhoseImageFollowsItsObject()
    {
        Boot();
        m_host.Click("Button_Controls");
        GameObject panel = GameObject.Find("HintPanel");
        // Hiding deactivates the panel and disables its Image. Setting the panel active again
        // re-enables the Image, so the Image follows the object's active state.
        m_host.Click("Button_HideHint");
        Assert.False(panel.activeSelf);
        Assert.False(panel.GetComponent<Image>().enabled);
        panel.SetActive(true);
        Assert.True(panel.GetComponent<Image>().enabled);
    }

    [Fact]
    public void LifecycleManagerOutlivesTheSceneAndMutesWhileConstrained()
    {
        Boot();
        // A "true" resource event mutes all audio through AudioListener.volume, and "false"
        // restores full volume.
        m_host.Send("PLMManager", "ResourceAvailabilityChangedEvent", "true");
        Assert.Equal(0f, AudioListener.volume);
        m_host.Send("PLMManager", "ResourceAvailabilityChangedEvent", "false");
        Assert.Equal(1f, AudioListener.volume);
        m_host.Send("PLMManager", "Resuming", "90");
        // The argument is in seconds, so 90 is logged as 00:01:30.
        Assert.Contains("FromC#: Resuming: Time Suspended = 00:01:30", m_log);
        // The manager sits in the DontDestroyOnLoad scene, so it is not destroyed when another
        // scene loads.
        Assert.Equal("DontDestroyOnLoad", PlayerLoop.SceneOf(GameObject.Find("PLMManager")));
    }

    /// <summary>
    /// This subclass exists only to expose the protected material field, so the test can watch when
    /// the material is freed.
    /// </summary>
    class Filter : FilterBehavior
    {
        public Material Material
        {
            get { return material; }
        }
    }

    [Fact]
    public void FilterStaysWithAShaderAndFreesItsMaterialWhenDisabled()
    {
        Boot();
        Assert.True(GameObject.Find("UI Camera").GetComponent<FilterBehavior>().enabled);
        // Both objects need a Camera. The bare filter gets no shader and must switch itself off
        // within one frame.
        Filter bare = new GameObject("Bare", typeof(Camera)).AddComponent<Filter>();
        Filter shaded = new GameObject("Shaded", typeof(Camera)).AddComponent<Filter>();
        shaded.shader = Shader.Find("Hidden/Filter");
        m_host.Frames(1);
        Assert.False(bare.enabled);
        Material material = shaded.Material;
        // The material built from the shader is flagged HideAndDontSave, so the engine neither
        // saves nor unloads it and the component has to free it.
        Assert.Equal(HideFlags.HideAndDontSave, material.hideFlags);
        shaded.enabled = false;
        // Unity's overloaded == reports a destroyed object as null while the reference itself
        // stays non-null, which is why Assert.Null is not used here.
        Assert.True(material == null);
    }

    [Fact]
    public void MobileSaveKeepsLengthPrefixedFilesAndReportsErrors()
    {
        Boot();
        PlatformSaveMobile save = new PlatformSaveMobile();
        List<string> loaded = new List<string>();
        save.SetLoadCallback((data, error) => loaded.Add(data.Length + error));
        Assert.True(save.Save("M.SAV", new byte[] { 1, 2, 3 }));
        // Three data bytes make a seven-byte file, so the length prefix takes four bytes.
        Assert.Equal(7, new FileInfo(Path.Combine(m_dataPath, "M.SAV")).Length);
        Assert.Equal(new byte[] { 1, 2, 3 }, save.Load("M.SAV"));
        // The load callback receives the three bytes and adds no error text, which gives just "3".
        Assert.Equal(new[] { "3" }, loaded);
        Assert.True(save.Delete("M.SAV"));
        Assert.False(save.FileExists("M.SAV"));
        // Deleting a file that is already gone still returns true, while loading it throws.
        Assert.True(save.Delete("M.SAV"));
        Assert.Throws<FileNotFoundException>(() => save.Load("M.SAV"));
        // A null payload makes Save return false and sets the error flag with a non-empty message.
        Assert.False(save.Save("N.SAV", null));
        Assert.True(save.m_lastOperationHasError && save.m_lastError.Length > 0);
    }

    [Fact]
    public void StorelessSavesAndVideosAnswerAsTheirCodeSays()
    {
        Boot();
        List<string> answers = new List<string>();
        foreach (PlatformSave save in new PlatformSave[] { new PlatformSaveNull(), new PlatformSaveSwitch(), new PlatformSavePS4(), new PlatformSaveXboxOne() })
        {
            save.Initialize();
            // Each answer joins, with commas, the Save result, FileExists, whether Load returned
            // null, and the Delete result.
            answers.Add(save.Save("S.SAV", new byte[1]) + "," + save.FileExists("S.SAV") + "," + (save.Load("S.SAV") == null) + "," + save.Delete("S.SAV"));
        }
        // Only the PS4 back end reports a successful save, yet none of the four leaves a file in
        // the data path.
        Assert.Equal(new[] { "False,False,True,True", "False,False,True,True", "True,False,True,True", "False,False,True,True" }, answers);
        Assert.Empty(Directory.GetFiles(m_dataPath, "S.SAV"));
        List<bool> finished = new List<bool>();
        GameObject player = new GameObject("Videos");
        player.AddComponent<PlatformVideoStandalone>().Play("intro", finished.Add);
        player.AddComponent<PlatformVideoSwitch>().Play("intro", finished.Add);
        m_host.Frames(30);
        // After 30 frames exactly one finish callback has fired between the two players, and it
        // passed false.
        Assert.Equal(new[] { false }, finished);
    }
}
