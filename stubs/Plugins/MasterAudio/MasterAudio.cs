// Replacement for the Master Audio package: the sound groups and buses the scene declares, their
// volumes and what is playing, only the members the game's scripts call. There is no audio
// device: a play is one logged line and is remembered until stopped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>A sound group as the scene declares it: a name, and the bus it plays on (may be empty).</summary>
    [Serializable]
    public class SoundGroup
    {
        public string m_name;
        public string m_busName;
    }

    /// <summary>A bus (a mixer channel that groups are routed to) with its volume, 0 to 1.</summary>
    [Serializable]
    public class GroupBus
    {
        public string m_name;
        public float m_volume = 1f;
    }

    /// <summary>
    /// The audio manager the scene holds (one at a time; the static calls go to it). The host fills
    /// m_soundGroups and m_buses when it builds the scene. Playing a group logs
    /// "MasterAudio: play GROUP" and keeps the group in PlayingGroups until it is stopped with its
    /// bus or with StopEverything.
    /// </summary>
    public class MasterAudio : MonoBehaviour
    {
        public List<SoundGroup> m_soundGroups = new List<SoundGroup>();
        public List<GroupBus> m_buses = new List<GroupBus>();

        private static MasterAudio s_instance;
        private static readonly List<string> s_playing = new List<string>();
        private static float s_masterVolumeLevel = 1f;
        private static float s_playlistMasterVolume = 1f;

        static MasterAudio()
        {
            PlayerLoop.OnReset += Reset;
        }

        /// <summary>The manager of the scene: the one awake last, else any active one.</summary>
        public static MasterAudio Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<MasterAudio>();
                }
                return s_instance;
            }
        }

        /// <summary>The groups playing now, in the order they started (the host reads it).</summary>
        public static IList<string> PlayingGroups { get { return s_playing.AsReadOnly(); } }

        public static float MasterVolumeLevel
        {
            get { return s_masterVolumeLevel; }
            set { s_masterVolumeLevel = Mathf.Clamp01(value); }
        }

        /// <summary>The volume every PlaylistController plays at, times its own.</summary>
        public static float PlaylistMasterVolume
        {
            get { return s_playlistMasterVolume; }
            set { s_playlistMasterVolume = Mathf.Clamp01(value); }
        }

        /// <summary>Adds a group (for the host building the scene).</summary>
        public SoundGroup AddSoundGroup(string groupName, string busName = null)
        {
            SoundGroup group = new SoundGroup { m_name = groupName, m_busName = busName };
            m_soundGroups.Add(group);
            return group;
        }

        /// <summary>Adds a bus (for the host building the scene).</summary>
        public GroupBus AddBus(string busName, float volume = 1f)
        {
            GroupBus bus = new GroupBus { m_name = busName, m_volume = volume };
            m_buses.Add(bus);
            return bus;
        }

        public static bool SoundGroupExists(string sType)
        {
            return FindGroup(sType) != null;
        }

        /// <summary>
        /// Plays a group: one log line, and the group is playing until stopped. A group the scene
        /// does not declare plays nothing (a warning) and gives false.
        /// </summary>
        public static bool PlaySoundAndForget(string sType)
        {
            SoundGroup group = FindGroup(sType);
            if (group == null)
            {
                Debug.LogWarning("MasterAudio: no sound group " + sType);
                return false;
            }
            Debug.Log("MasterAudio: play " + group.m_name);
            if (!s_playing.Contains(group.m_name))
            {
                s_playing.Add(group.m_name);
            }
            return true;
        }

        /// <summary>Stops every group routed to the bus.</summary>
        public static void StopBus(string busName)
        {
            MasterAudio instance = Instance;
            if (instance == null || instance.FindBus(busName) == null)
            {
                Debug.LogWarning("MasterAudio: no bus " + busName);
                return;
            }
            int count = s_playing.RemoveAll(name =>
            {
                SoundGroup group = instance.m_soundGroups.Find(g => g.m_name == name);
                return group != null && group.m_busName == busName;
            });
            Debug.Log("MasterAudio: stop bus " + busName + " (" + count + " stopped)");
        }

        /// <summary>Stops every group and every playlist.</summary>
        public static void StopEverything()
        {
            s_playing.Clear();
            foreach (PlaylistController controller in FindObjectsOfType<PlaylistController>())
            {
                controller.StopPlaylist(false);
            }
            Debug.Log("MasterAudio: stop everything");
        }

        public static void SetBusVolumeByName(string busName, float newVolume)
        {
            MasterAudio instance = Instance;
            GroupBus bus = instance != null ? instance.FindBus(busName) : null;
            if (bus == null)
            {
                Debug.LogWarning("MasterAudio: no bus " + busName);
                return;
            }
            bus.m_volume = Mathf.Clamp01(newVolume);
        }

        private static SoundGroup FindGroup(string groupName)
        {
            MasterAudio instance = Instance;
            return instance != null && groupName != null ? instance.m_soundGroups.Find(g => g.m_name == groupName) : null;
        }

        private GroupBus FindBus(string busName)
        {
            return m_buses.Find(b => b.m_name == busName);
        }

        private void Awake()
        {
            s_instance = this;
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        private static void Reset()
        {
            s_instance = null;
            s_playing.Clear();
            s_masterVolumeLevel = 1f;
            s_playlistMasterVolume = 1f;
        }
    }
}
