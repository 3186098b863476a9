/*
 * Keeps a list of named, typed settings and progress values; setting a value runs a handler that
 * pushes it into the game singleton, MasterAudio buses, camera effects or the gallery. SetKey
 * marks the list changed only when the value differs, and Update writes changed state through the
 * game's PlatformSave, with at least one second between writes. Saving writes the count, then each
 * item's name, type string and value into an ES2 memory stream. Loading reads the same layout back
 * and assigns through Value, so loaded values run the same handlers, then refreshes the registered
 * UI option controls. Awake must have built the list before GetKey, SetKey or a load can find any
 * option.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using DarkTonic.MasterAudio;
using UnityEngine.Events;

/// <summary>
/// Raised with the OptionItem whose value was just assigned.
/// </summary>
[System.Serializable]
public class OptionChangedEvent : UnityEvent< OptionItem  > {}


/// <summary>
/// One named setting. Its type string is fixed at construction from the default value's runtime
/// type (for example 1f gives "System.Single"), and save and load compare against it.
/// </summary>
[System.Serializable]
public class OptionItem
{
    private string m_name;
    private string m_type;
    private object m_value;
    private object m_initialValue;

    private OptionChangedEvent m_onChanged = new OptionChangedEvent();

    /// <summary>
    /// _obj must be non-null because its runtime type is read here; the same object is kept as the
    /// value that Reset restores.
    /// </summary>
    public OptionItem(string _name, object _obj, UnityAction<OptionItem> onChanged)
    {
        m_name = _name;
        m_type = _obj.GetType().ToString();
        m_value = _obj;
        m_initialValue = _obj;
        
        m_onChanged.AddListener(onChanged);
    }

    public string Name { get { return m_name; } set { m_name = value; } }

    public object Value { get { return m_value; }

        // Every assignment fires the change handler, even when the new value equals the old one,
        // so handlers must be fine with being called repeatedly with the same value.
        set
        {
            m_value = value;

            if (m_onChanged != null)
                m_onChanged.Invoke(this);

            if (SROptions.Current.debugVerbose)
                Debug.Log("Option " + m_name + " = " +m_value.ToString());
        }
    }

    public string Type { get { return m_type; } }

    /// <summary>
    /// Writes the field directly and skips the setter, so no handler fires and nothing is logged.
    /// </summary>
    public void Reset()
    {
        m_value = m_initialValue;
    }
}


public class OptionsManager : Singleton<OptionsManager>
{
    /// <summary>
    /// Indices of the game's m_levelMax and the engine's difficulty values.
    /// </summary>
    public enum DifficultyLevels
    {
        Easy = 0,
        Normal = 1,
        Difficult = 2
    }

    /// <summary>
    /// Options are found by a linear name search, and this order is the order written to the save
    /// buffer.
    /// </summary>
    List<OptionItem> m_optionList = new List<OptionItem>();


    Camera m_uiCamera;
    GameObject m_sidePanels;


    /// <summary>
    /// UI controls that LoadAndApplyOptions refreshes after a load; registerItem ignores
    /// duplicates.
    /// </summary>
    List<UIOptionItem> m_optionItemList = new List<UIOptionItem>();

    /// <summary>
    /// Set by SetKey when a value actually differs; cleared by a successful write in doSave and by
    /// any load.
    /// </summary>
    bool m_changed;
    /// <summary>
    /// Seconds since the last write or load; Update calls doSave once this reaches one.
    /// </summary>
    float m_timeSinceLastSave;

    /// <summary>
    /// Read in Awake to create one option per gallery item; if it is null at that point, no
    /// per-item gallery options exist and none are saved or loaded.
    /// </summary>
    public bl_GalleryManager m_galleryManager;

    /// <summary>
    /// Kept only in memory, so in a new session the trophy unlock is requested again on the first
    /// kill at or past each threshold.
    /// </summary>
    bool m_trophy10_unlocked = false;
    bool m_trophy11_unlocked = false;

    void Awake()
    {
        // Looked up once by name; if it is absent here, the side-panel option never has any
        // effect.
        m_sidePanels = GameObject.Find("SidePanels");

        // OptionItem(Name, DefaultValue, ChangedEvent)
        m_optionList.Add(new OptionItem("Game_DifficultyLevel", 1, OnGameDifficultyChanged));
        // Constructing an OptionItem registers its handler but does not call it, so these defaults
        // are not pushed into the game by Awake.
        m_optionList.Add(new OptionItem("Rewind_mode", true, OnRewindModeChanged));
        m_optionList.Add(new OptionItem("Tutorials", true, OnTutorialsChanged));
        m_optionList.Add(new OptionItem("ModernTouchMode", false, OnModernTouchModeChanged));

        m_optionList.Add(new OptionItem("Sound_SfxVolume", 1f, OnSfxVolumeChanged));
        m_optionList.Add(new OptionItem("Sound_MusicVolume", 1f, OnMusicVolumeChanged));
        m_optionList.Add(new OptionItem("Sound_GlobalVolume", 1f, OnGlobalVolumeChanged));
        m_optionList.Add(new OptionItem("Sound_Classic", false, OnSoundCLassicChanged));
        m_optionList.Add(new OptionItem("Music_Classic", false, OnMusicCLassicChanged));

        m_optionList.Add(new OptionItem("Graphics_TubeSimulator", true, OnGraphicTubeSimulatorChanged));
        m_optionList.Add(new OptionItem("Graphics_Noise", false, OnGraphicNoiseChanged));
        m_optionList.Add(new OptionItem("Graphics_SidePanels", true, OnGraphicSidePanelsChanged));
        m_optionList.Add(new OptionItem("Graphics_Filters", true, OnGraphicFilterChanged));
        m_optionList.Add(new OptionItem("Graphics_AntiAlias", true, OnGraphicAntialiasChanged));
        m_optionList.Add(new OptionItem("Graphics_Bloom", true, OnGraphicBloomChanged));

        m_optionList.Add(new OptionItem("DirectorsCut", false, OnDirectorsCutChanged));
        m_optionList.Add(new OptionItem("WhiteTeeShirt", false, OnWhiteTeeShirtChanged));

        m_optionList.Add(new OptionItem("Player_kills", 0, OnPlayerKillsChanged));

        m_optionList.Add(new OptionItem("Level_Max_Easy", 0, OnLevelMaxChangedEasy));
        m_optionList.Add(new OptionItem("Level_Max_Normal", 0, OnLevelMaxChangedNormal));
        m_optionList.Add(new OptionItem("Level_Max_Hard", 0, OnLevelMaxChangedHard));

        m_optionList.Add(new OptionItem("Haptic Feedback", true, OnHapticFeedbackChanged));

        m_optionList.Add(new OptionItem("Cutscene_0", true, OnCutsceneViewChanged));
        // Adds Cutscene_1 to Cutscene_11, all locked; with Cutscene_0 this makes twelve entries,
        // which OnCutsceneViewChanged maps to array indices by their numeric suffix.
        for (int i =1; i < 12; i++)
        {
            m_optionList.Add(new OptionItem("Cutscene_" + i, false, OnCutsceneViewChanged));
        }

        if (m_galleryManager != null)
        {
            for (int i = 0; i < m_galleryManager.m_Items.Count; i++)
            {
                // Names are "Gallery_" plus the item name, and OnGalleryItemHasChanged passes this
                // full name to getItem.
                m_optionList.Add(new OptionItem("Gallery_" + m_galleryManager.m_Items[i].m_ItemName, false, OnGalleryItemHasChanged));
            }
        }
        // Added whether or not a gallery manager is present; it is an int, so GetKey<int> and the
        // int save branch apply.
        m_optionList.Add(new OptionItem("Gallery_Credits", 0, OnGalleryCreditsChanged));

        m_timeSinceLastSave = 0f;

    }

    /// <summary>
    /// Changed options are written at most once a second.
    /// </summary>
    void Update()
    {
        // Once the timer passes one second, doSave runs every frame but writes only when something
        // changed. Only a write resets the timer, so after an idle spell a new change is written
        // on the next frame.
        m_timeSinceLastSave += Time.deltaTime;
        if (m_timeSinceLastSave >= 1f)
        {
            doSave();
        }
    }

    /// <summary>
    /// Values revert without running any handler and without setting m_changed, so this call by
    /// itself neither applies the defaults to the game nor saves them.
    /// </summary>
    public void ResetOptions()
    {
        foreach (OptionItem o in m_optionList)
        {
            o.Reset();
        }

        m_timeSinceLastSave = 0f;
    }

    public void registerItem(UIOptionItem opt)
    {
        if (!m_optionItemList.Contains(opt))
        {
            m_optionItemList.Add(opt);
        }
    }

    public void unRegisterItem(UIOptionItem opt)
    {
        if (m_optionItemList.Contains(opt))
        {
            m_optionItemList.Remove(opt);
        }
    }

    void OnGameDifficultyChanged( OptionItem item)
    {
        if (SROptions.Current.debugVerbose)
            UnityEngine.Debug.Log(item.Name + " (" + item.Type + ") = " + item.Value.ToString());

        // The unboxing cast needs a boxed int; the loader assigns only after the saved type string
        // matches Type. The value is an index in DifficultyLevels order.
        int value = (int)item.Value;

        Singleton<Flashback1992Game>.Instance.SetDifficulty(value);
    }

    void OnTutorialsChanged(OptionItem item)
    {
        bool value = (bool)item.Value;
        Singleton<Flashback1992Game>.Instance.SetTutorialMode(value);
    }


	void OnModernTouchModeChanged(OptionItem item)
	{
		bool value = (bool)item.Value;
		Singleton<Flashback1992Game>.Instance.SetModernTouchMode (value);
	}

   

    void OnDirectorsCutChanged(OptionItem item)
    {
        bool value = (bool)item.Value;
        Singleton<Flashback1992Game>.Instance.optionEnableDisabledCutscenes(value);
    }

    void OnWhiteTeeShirtChanged(OptionItem item)
    {
        bool value = (bool)item.Value;
        Singleton<Flashback1992Game>.Instance.optionSetWhiteTeeShirt(value);
    }

    /// <summary>
    /// Kills are only stored and saved; AddOneKill handles the trophies.
    /// </summary>
    void OnPlayerKillsChanged(OptionItem item)
    {
    }

    void OnLevelMaxChangedEasy(OptionItem item)
    {
        int value = (int)item.Value;

        // The second argument is the difficulty index in DifficultyLevels order: 0 for Easy, 1 for
        // Normal, 2 for Hard.
        Singleton<Flashback1992Game>.Instance.optionSetLevelMax(value, 0);
    }

    void OnLevelMaxChangedNormal(OptionItem item)
    {
        int value = (int)item.Value;

        Singleton<Flashback1992Game>.Instance.optionSetLevelMax(value, 1);
    }

    void OnLevelMaxChangedHard(OptionItem item)
    {
        int value = (int)item.Value;

        Singleton<Flashback1992Game>.Instance.optionSetLevelMax(value, 2);
    }

    void OnHapticFeedbackChanged(OptionItem item)
    {
        bool value = (bool)item.Value;
        Singleton<Flashback1992Game>.Instance.enableHapticFeedback(value);
    }

    /// <summary>
    /// Gets the array index from the option name. For example, "Cutscene_7" becomes "7", which
    /// parses to 7, and m_cutsceneUnlocked[7] is set only if the array has more than seven entries.
    /// Names that don't parse, or indices out of range, are ignored.
    /// </summary>
    void OnCutsceneViewChanged(OptionItem item)
    {
        bool value = (bool)item.Value;
        int index = -1;
        string sindex = item.Name.Replace("Cutscene_", string.Empty);
        if (int.TryParse(sindex,out index))
        {
            if (index >= 0 && index < Singleton<Flashback1992Game>.Instance.m_cutsceneUnlocked.Length)
            {
                Singleton<Flashback1992Game>.Instance.m_cutsceneUnlocked[index] = value;
            }
        }
    }

    void OnGalleryItemHasChanged(OptionItem item)
    {
        // The cast runs before the null check, so the value must be a bool even when there is no
        // gallery manager.
        bool value = (bool)item.Value;
        if (m_galleryManager == null)
            return;

        // The full option name, prefix included, is the lookup key. The unlock is applied only
        // when the Unity object test says an item came back.
        bl_GalleryItem i = m_galleryManager.getItem(item.Name);
        if (i)
        {
            i.unlock( value);
        }

    }

    void OnRewindModeChanged(OptionItem item)
    {
        bool value = (bool)item.Value;
        Singleton<Flashback1992Game>.Instance.SetRewindMode(value);
    }


    void OnSfxVolumeChanged(OptionItem item)
    {
        if (SROptions.Current.debugVerbose)
            UnityEngine.Debug.Log(item.Name + " (" + item.Type + ") = " + item.Value.ToString());

        float value = (float)item.Value;


        // Sets only the SFX bus; global volume is applied separately as the master level.
        MasterAudio.SetBusVolumeByName("SFX", value);


    }

    void OnMusicVolumeChanged(OptionItem item)
    {
        if (SROptions.Current.debugVerbose)
            UnityEngine.Debug.Log(item.Name + " (" + item.Type + ") = " + item.Value.ToString());

        float value = (float)item.Value;

        // The playlist volume is the product of the global and music levels, for example 0.5 × 0.8
        // = 0.4. OnGlobalVolumeChanged recomputes the same product, so the load order of the two
        // options doesn't matter.
        MasterAudio.SetBusVolumeByName("MUSIC", value);

        MasterAudio.PlaylistMasterVolume = MasterAudio.MasterVolumeLevel * value;
    }

    void OnGlobalVolumeChanged(OptionItem item)
    {
        if (SROptions.Current.debugVerbose)
            UnityEngine.Debug.Log(item.Name + " (" + item.Type + ") = " + item.Value.ToString());


        float value = (float)item.Value;
        MasterAudio.MasterVolumeLevel = value;

        // Reads the stored music option, so the playlist keeps the global × music product when
        // only global changes.
        float musicValue = GetKey<float>("Sound_MusicVolume");
        MasterAudio.PlaylistMasterVolume = MasterAudio.MasterVolumeLevel * musicValue;
    }

    void OnSoundCLassicChanged(OptionItem item)
    {
        if (SROptions.Current.debugVerbose)
            UnityEngine.Debug.Log(item.Name + " (" + item.Type + ") = " + item.Value.ToString());


        // Written straight into the game field; no other call is made.
        Singleton<Flashback1992Game>.Instance.m_classicSoundMode = (bool)item.Value;
    }

    /// <summary>
    /// The value is stored and saved, but this handler applies nothing.
    /// </summary>
    void OnMusicCLassicChanged(OptionItem item)
    {
        if (SROptions.Current.debugVerbose)
            UnityEngine.Debug.Log(item.Name + " (" + item.Type + ") = " + item.Value.ToString());
    }



    void OnGraphicTubeSimulatorChanged(OptionItem item)
    {
        if (SROptions.Current.debugVerbose)
            UnityEngine.Debug.Log(item.Name + " (" + item.Type + ") = " + item.Value.ToString());

        bool active = (bool)item.Value;

        // The camera is found by name on first use and cached in a field shared with the noise
        // handler; if it isn't found, the search is repeated on the next call.
        if (m_uiCamera == null)
        {
            GameObject camGO = GameObject.Find("UI Camera");
            if (camGO != null)
            {
                m_uiCamera = camGO.GetComponent<Camera>();
            }
        }

        if (m_uiCamera != null)
        {
            // Only the effect component is toggled; if the camera lacks OLDTVTube, the option has
            // no effect.
            OLDTVTube tvTube = m_uiCamera.GetComponent<OLDTVTube>();
            if (tvTube != null)
            {
                tvTube.enabled = active;
            }
        }
    }

    void OnGraphicNoiseChanged(OptionItem item)
    {
        bool active = (bool)item.Value;

        if (m_uiCamera == null)
        {
            GameObject camGO = GameObject.Find("UI Camera");
            if (camGO != null)
            {
                m_uiCamera = camGO.GetComponent<Camera>();
            }
        }

        if (m_uiCamera != null)
        {
            OLDTVScreen tvNoise = m_uiCamera.GetComponent<OLDTVScreen>();
            if (tvNoise != null)
            {
                tvNoise.enabled = active;
            }
        }
    }


    void OnGraphicSidePanelsChanged(OptionItem item)
    {
        // Uses the object cached in Awake; there is no second lookup if it was missing then.
        if (m_sidePanels != null)
        {
            bool active = (bool)item.Value;
            m_sidePanels.SetActive(active);
        }
    }


    void OnGraphicFilterChanged(OptionItem item)
    {
        bool active = (bool)item.Value;

        Singleton<Flashback1992Game>.Instance.setupShaderMode(active);
            

    }

    void OnGraphicAntialiasChanged(OptionItem item)
    {
        bool active = (bool)item.Value;

        // Camera.main is looked up on every call rather than cached, so this follows whichever
        // camera is main at the time.
        Camera cam = Camera.main;
        if (cam != null)
        {
            Antialiasing aa = cam.GetComponent<Antialiasing>();
            if (aa != null)
            {
                aa.enabled = active;
            }
        }
    }

    void OnGraphicBloomChanged(OptionItem item)
    {
        bool active = (bool)item.Value;

        Camera cam = Camera.main;
        if (cam != null)
        {
            // The bloom effect is toggled only if the main camera has a Bloom component; otherwise
            // nothing happens.
            Bloom bloom = cam.GetComponent<Bloom>();
            if (bloom != null)
            {
                bloom.enabled = active;
            }
        }
    }

    void OnGalleryCreditsChanged(OptionItem item)
    {
        // Sends the whole stored total, not a delta, so AddOneStreetArtPoint passes the new count.
        int creditsCount = (int)item.Value;
        if (m_galleryManager)
        {
            m_galleryManager.changeCredits(creditsCount);
        }
    }

    /// <summary>
    /// Returns the first option with this name, cast to T. T must be the exact stored type, so
    /// GetKey&lt;float&gt; on an int option throws. A missing key returns default(T), such as 0 or
    /// false.
    /// </summary>
    public T GetKey<T>(string key)
    {
        for (int i = 0; i < m_optionList.Count; i++)
        {
            if (m_optionList[i].Name == key)
            {
                // Difficulty is re-read from the game on every read. Assigning through Value runs
                // OnGameDifficultyChanged, which sends the same level back through SetDifficulty,
                // but it doesn't set m_changed.
                if (key == "Game_DifficultyLevel")
                {
                    m_optionList[i].Value = Singleton<Flashback1992Game>.Instance.getDifficultyLevel();
                }

                return (T)m_optionList[i].Value;
            }
        }

        if (SROptions.Current.debugVerbose)
            Debug.LogError("OptionManager Getkey :" + key + " not found");


        return default(T);
    }

    /// <summary>
    /// The loop continues after a match, so every option with this name is updated. The value is
    /// assigned and the handler fires even when nothing changed.
    /// </summary>
    public void SetKey(string key, object val)
    {
        bool found = false;
        for (int i = 0; i < m_optionList.Count; i++)
        {
            if (m_optionList[i].Name == key)
            {
                // Uses object.Equals on the boxed values. Stored true with val true is not a
                // change. Boxed 1 against 1f is unequal, so a value of a different type always
                // counts as a change.
                if (!object.Equals(m_optionList[i].Value, val))
                {
                    m_changed = true;
                }
                m_optionList[i].Value = val;
                found = true;
            }
        }

        if (!found && SROptions.Current.debugVerbose)
            Debug.LogError("OptionManager Setkey :" + key + " not found");
    }

    public void AddOneKill()
    {
        // Goes through GetKey/SetKey, so the new count is marked changed and saved with the
        // options.
        int kills = GetKey<int>("Player_kills");
        kills++;
        SetKey("Player_kills",kills);

        if (SROptions.Current.debugVerbose)
            Debug.Log("Player_Kills = " + kills);

        // Trophy 10 is requested at 50 kills and trophy 11 at 200, each once per session. If
        // m_platformTrophy is null when a threshold is crossed, the flag stays false and the
        // request is retried on later kills.
        if ( Singleton< Flashback1992Game >.Instance.m_platformTrophy != null)
        {
            if (kills >= 50 && !m_trophy10_unlocked)
            {
                Singleton<Flashback1992Game>.Instance.m_platformTrophy.unlock(10);
                m_trophy10_unlocked = true;
            }
            if (kills >= 200 && !m_trophy11_unlocked)
            {
                Singleton<Flashback1992Game>.Instance.m_platformTrophy.unlock(11);
                m_trophy11_unlocked = true;
            }
        }
    }

    public void AddOneStreetArtPoint()
    {
        int val = GetKey<int>("Gallery_Credits");
        val++;
        // SetKey fires OnGalleryCreditsChanged with the new total.
        SetKey("Gallery_Credits",val);
    }

    // Save

    public void doSave()
    {
        // If the game or its PlatformSave is missing, m_changed stays set and the timer isn't
        // reset, so Update tries again every frame.
        if (m_changed)
        {
            if (Singleton<Flashback1992Game>.Instance == null)
                return;

            PlatformSave platformSave = Singleton<Flashback1992Game>.Instance.m_platformSave;
            if (platformSave != null)
            {
                saveOptions(platformSave, "OPTIONS");
                // Cleared after saveOptions returns, whatever PlatformSave.Save reported.
                m_changed = false;
                m_timeSinceLastSave = 0f;
            }
        }
    }

    /// <summary>
    /// Values are replaced only when an OPTIONS file exists; otherwise the current in-memory values
    /// stay as they are.
    /// </summary>
    public void doLoad()
    {
        if (Singleton<Flashback1992Game>.Instance == null)
            return;

        PlatformSave platformSave = Singleton<Flashback1992Game>.Instance.m_platformSave;
        if (platformSave != null)
        {
            if (platformSave.FileExists("OPTIONS"))
            {
                loadOptions(platformSave, "OPTIONS");
                m_changed = false;
                m_timeSinceLastSave = 0f;
            }
           
        }
    }
    


    /// <summary>
    /// The buffer layout is an int count, then for each item its name string, its type string and
    /// its value. For example, Rewind_mode is written as "Rewind_mode", "System.Boolean", true.
    /// </summary>
    void saveOptions(PlatformSave platformSave, string filename)
    {
        ES2Settings writerSettings = new ES2Settings();
        writerSettings.saveLocation = ES2Settings.SaveLocation.Memory;
        ES2Writer writer = ES2Writer.Create(writerSettings);
        writer.Write(m_optionList.Count);


        foreach (OptionItem item in m_optionList)
        {
            writer.Write(item.Name);
            writer.Write(item.Type);

            // Branches on the value's current runtime type, not on the stored Type string.
            if (item.Value.GetType() == typeof(int))
            {
                writer.Write((int)item.Value);
            }
            else if (item.Value.GetType() == typeof(float))
            {
                writer.Write((float)item.Value);
            }
            else if (item.Value.GetType() == typeof(bool))
            {
                writer.Write((bool)item.Value);
            }
        }

        // Save finalises the in-memory stream before its bytes are copied out and given to
        // PlatformSave; the writer is disposed only after that copy.
        writer.Save();
        byte[] saveBuffer = writer.stream.ReadAllBytes();
        platformSave.Save(filename, saveBuffer);

        writer.Dispose();
    }

    IEnumerator asyncSaveFile(PlatformSave plateformSave, string filename, byte[] saveBuffer)
    {
        yield break;
    }


    /// <summary>
    /// Returns the first option with this name, or null; the loader uses it to decide whether to
    /// apply a value or skip it.
    /// </summary>
    OptionItem findOption(string name)
    {
        for (int i = 0; i < m_optionList.Count; i++)
        {
            if (m_optionList[i].Name == name)
            {
                return m_optionList[i];
            }
        }

        return null;
    }
    



    IEnumerator asyncLoadOptions(PlatformSave platformSave, string filename)
    {
        yield break;
    }

    void AsyncLoadCallback(byte[] data)
    {
        // A null buffer leaves all options unchanged.
        if (data != null)
        {
            LoadAndApplyOptions(data);
        }
    }

    void CloudAsyncLoadCallback(byte[] data, string error)
    {
        // On an error the message is logged and any data is ignored, so the current values stay.
        if (!string.IsNullOrEmpty(error))
        {
            Debug.LogError("CloudAsyncLoadCallback for options has stopped with error :" + error);
            return;
        }
        if (data != null)
        {
            LoadAndApplyOptions(data);
        }
    }

    void loadOptions(PlatformSave platformSave, string filename)
    {
        // If Load returns null, nothing is applied, but doLoad still clears the changed flag.
        byte[] saveBuffer = platformSave.Load(filename);

        if (saveBuffer != null)
        {
            LoadAndApplyOptions(saveBuffer);
        }
    }

    /// <summary>
    /// Applies the buffer first, then has every registered control that isn't null re-read its
    /// option, so the UI shows the loaded values.
    /// </summary>
    public void LoadAndApplyOptions(byte[] data)
    {
        if (data != null)
        {
            loadOptionsFromBuffer(data);


            foreach (UIOptionItem opt in m_optionItemList)
            {
                if (opt != null)
                {
                    opt.setControlData();
                }
            }
        }
    }

    /// <summary>
    /// Reads the layout written by saveOptions. Values are assigned through Value, so each handler
    /// runs and pushes the loaded setting into the game.
    /// </summary>
    void loadOptionsFromBuffer(byte[] saveBuffer)
    {
        if (saveBuffer != null)
        {
            ES2Settings settings = new ES2Settings();
            settings.saveLocation = ES2Settings.SaveLocation.Memory;
            ES2Reader reader = ES2Reader.Create(saveBuffer, settings);
            int optioncount = reader.Read<int>();

            // A count of zero or less reads no entries.
            if (optioncount > 0)
            {
                for (int i = 0; i < optioncount; i++)
                {
                    string name = reader.Read<string>();
                    string type = reader.Read<string>();

                    // A saved name with no matching option is logged and its value skipped, so the
                    // entries after it stay aligned.
                    OptionItem item = findOption(name);

                    if (item != null)
                    {
                        // Each branch reads the value before checking it against item.Type, so a
                        // mismatched entry is still consumed and the entries after it stay
                        // aligned.
                        if (type == typeof(int).ToString())
                        {
                            int val = reader.Read<int>();
                            if (type == item.Type)
                            {
                                item.Value = val;
                            }
                            else
                            {
                                Debug.LogError("Mismatch type " + type + " for option " + name + ". Expected type :" + item.Type);
                            }
                        }
                        else if (type == typeof(float).ToString())
                        {
                            float val = reader.Read<float>();
                            if (type == item.Type)
                            {
                                item.Value = val;
                            }
                            else
                            {
                                Debug.LogError("Mismatch type " + type + " for option " + name + ". Expected type :" + item.Type);
                            }
                        }
                        else if (type == typeof(bool).ToString())
                        {
                            bool val = reader.Read<bool>();
                            if (type == item.Type)
                            {
                                item.Value = val;
                            }
                            else
                            {
                                Debug.LogError("Mismatch type " + type + " for option " + name + ". Expected type :" + item.Type);
                            }
                        }
                        else
                        {
                            // No value is read for an unrecognised type string.
                            Debug.LogError("Unknow type " + type + " for option " + name);
                        }

                    }
                    else
                    {
                        Debug.LogError("Option " + name + " not found!");
                        if (type == typeof(int).ToString())
                            reader.Read<int>();
                        else if (type == typeof(float).ToString())
                            reader.Read<float>();
                        else if (type == typeof(bool).ToString())
                            reader.Read<bool>();
                    }

                }
            }


            reader.Dispose();

            // A load doesn't count as a change even though values were assigned; their handlers
            // have already applied them.
            m_changed = false;
            m_timeSinceLastSave = 0f;
        }
    }
}
