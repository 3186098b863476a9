/*
 * Exposes debug actions and tunable values to an options panel through Category, DisplayName and
 * Increment attributes. Action methods forward to the Flashback1992Game singleton. The
 * touch-control properties read and write a CollisionGrid that is found lazily in the scene.
 * Setters raise PropertyChanged with the property name so a listener can refresh; the touch
 * setters do this only when a grid exists. A single shared instance is reached through Current.
 */
using System;
using System.ComponentModel;
using UnityEngine;

public class SROptions
    {
        /// <summary>
        /// Defines <see cref="NumberRangeAttribute" />.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        public sealed class NumberRangeAttribute : Attribute
        {
            


            /// <summary>
            /// The Max and the Min.
            /// </summary>
            public readonly double Max, Min;

            /// <summary>
            /// Initializes a new instance of the <see cref="NumberRangeAttribute"/> class.
            /// </summary>
            /// <param name="min">The min<see cref="double"/>.</param>
            /// <param name="max">The max<see cref="double"/>.</param>
            public NumberRangeAttribute(double min, double max)
            {
                // Stores the bounds as given and does not check that min is at most max.
                Min = min;
                Max = max;
            }
        }

        /// <summary>
        /// Defines <see cref="IncrementAttribute" />.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        public sealed class IncrementAttribute : Attribute
        {
            


            /// <summary>
            /// The Increment.
            /// </summary>
            public readonly double Increment;

            /// <summary>
            /// Initializes a new instance of the <see cref="IncrementAttribute"/> class.
            /// </summary>
            /// <param name="increment">The increment<see cref="double"/>.</param>
            public IncrementAttribute(double increment)
            {
                // Step size for a numeric property. For example, the threshold properties below
                // use 0.01.
                Increment = increment;
            }
        }

        /// <summary>
        /// Defines <see cref="SortAttribute" />.
        /// </summary>
        [AttributeUsage(
            AttributeTargets.Method
            | AttributeTargets.Property)]
        public sealed class SortAttribute : Attribute
        {
            


            /// <summary>
            /// The SortPriority.
            /// </summary>
            public readonly int SortPriority;

            /// <summary>
            /// Initializes a new instance of the <see cref="SortAttribute"/> class.
            /// </summary>
            /// <param name="priority">The priority<see cref="int"/>.</param>
            public SortAttribute(int priority)
            {
                SortPriority = priority;
            }
        }

        /// <summary>
        /// Defines <see cref="DisplayNameAttribute" />.
        /// </summary>
        [AttributeUsage(
            AttributeTargets.Method
            | AttributeTargets.Property)]
        public sealed class DisplayNameAttribute : Attribute
        {
            /// <summary>
            /// The Name.
            /// </summary>
            public readonly string Name;

            /// <summary>
            /// Initializes a new instance of the <see cref="DisplayNameAttribute"/> class.
            /// </summary>
            /// <param name="name">The name<see cref="string"/>.</param>
            public DisplayNameAttribute(string name)
            {
                Name = name;
            }
        }

    /// <summary>
    /// Raised with this instance and the name of the property that changed.
    /// </summary>
    public event SROptionsPropertyChanged PropertyChanged;




    public void OnPropertyChanged(string propertyName)
    {
        // The null check lets properties notify safely when nobody has subscribed.
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }

    /// <summary>
    /// Created when the type is initialized. Current returns this same object every time.
    /// </summary>
    private static readonly SROptions _current = new SROptions();
    /// <summary>
    /// Filled on first access through CollisionGridInstance and reused after that.
    /// </summary>
    private CollisionGrid m_collisionGrid;

    public static SROptions Current
    {
        get { return _current; }
    }

    
    /// <summary>
    /// Within this class, DisplayName resolves to the nested SROptions.DisplayNameAttribute,
    /// because a nested type hides the System.ComponentModel one of the same name.
    /// </summary>
    [Category("DEBUG")]
    [DisplayName("Verbose")]
    public bool debugVerbose { get; set; }

    [Category("CHEATS")]
    [DisplayName("Save game")]
    public void SaveGame()
    {
        Flashback1992Game.Instance.debugSaveGame();
    }

    [Category("CHEATS")]
    [DisplayName("Add trophy")]
    public void UnlockTrophy()
    {
        Flashback1992Game.Instance.debugUnlockTrophy();
    }

    [Category("CHEATS")]
    [DisplayName("Reset trophy")]
    public void ResetTrophies()
    {
        Flashback1992Game.Instance.resetAllAchievements();
    }

    [Category("CHEATS")]
    [DisplayName("Go to next level")]
    public void NextLevel()
    {
        Flashback1992Game.Instance.debugChangeLevel();
    }

    [Category("INFOS")]
    [DisplayName("Display Collisions")]
    public void DisplayCollisions()
    {
        Flashback1992Game.Instance.DisplayCollisionsOverPlayer();
    }

    [Category("INFOS")]
    [DisplayName("PGE Infos")]
    public void DisplayPGEInfos()
    {
        Flashback1992Game.Instance.DebugDisplayPgeInfos();
    }

    [Category("INFOS")]
    [DisplayName("Enemies")]
    public void DisplayEnemisInRoom()
    {
        Flashback1992Game.Instance.DisplayEnemisInPlayerRoom();
    }

    
    [Category("CHEATS")]
    [DisplayName("God Mode")]
    public bool GodMode
    {
        get
        {
            // Reads the game's flag directly. Changes go through debugToggleGodMode instead, so
            // the game can act on the toggle.
            return Flashback1992Game.Instance.m_godMode;
        }

        set
        {
            Flashback1992Game.Instance.debugToggleGodMode(value);
            // Notifies after the game has applied the change, so a listener re-reading GodMode
            // sees the new value.
            this.OnPropertyChanged("GodMode");
        }
    }

    [Category("CHEATS")]
    [DisplayName("Rewind")]
    public void ActivateRewind()
    {
        Flashback1992Game.Instance.activateRewind();
    }

    /// <summary>
    /// Searches the scene again while the cache compares equal to null. Unity's equality also
    /// treats a destroyed grid as null, so a replaced grid gets picked up. If no grid exists, every
    /// access searches again and returns null.
    /// </summary>
    private CollisionGrid CollisionGridInstance
    {
        get
        {
            if (m_collisionGrid == null)
                m_collisionGrid = UnityEngine.Object.FindObjectOfType<CollisionGrid>();
            return m_collisionGrid;
        }
    }

    [Category("Touch Control Parameters")]
    [DisplayName("Touch Scale")]
    [Increment(0.001)]
    public float TouchPadScale
    {
        // The implicit bool test of the Unity object fails when no grid is found, so the panel
        // shows 0.
        get
        {
            // WARNING : CollisionGrid is NULL at start when SRDebug is enabled
            if (CollisionGridInstance)
                return CollisionGridInstance.m_maxExtentPercent;
            return 0f;
        }
        // Without a grid the value is dropped and no change event is raised.
        set
        {
            if (CollisionGridInstance)
            {
                CollisionGridInstance.m_maxExtentPercent = value;
                OnPropertyChanged("TouchPadScale");
            }
        }
    }

    [Category("Touch Control Parameters")]
    [DisplayName("Walk threshold")]
    [Increment(0.01)]
    public float WalkStartTreshold
    {
        // Reads the grid's walk threshold, or 0 when no grid is present.
        get
        {
            if (CollisionGridInstance)
                return CollisionGridInstance.m_walkThreshold;
            return 0f;
        }
        set
        {
            if (CollisionGridInstance)
            {
                CollisionGridInstance.m_walkThreshold = value;
                OnPropertyChanged("WalkStartTreshold");
            }
        }
    }

    [Category("Touch Control Parameters")]
    [DisplayName("Walk Reversed")]
    [Increment(0.01)]
    public float WalkStartTresholdReversed
    {
        get
        {
            if (CollisionGridInstance)
                return CollisionGridInstance.m_walkThresholdIfReversed;
            return 0f;
        }
        // Writes the grid's reversed walk threshold only when a grid exists, then notifies.
        set
        {
            if (CollisionGridInstance)
            {
                CollisionGridInstance.m_walkThresholdIfReversed = value;
                OnPropertyChanged("WalkStartTresholdReversed");
            }
        }
    }

    [Category("Touch Control Parameters")]
    [DisplayName("Run threshold")]
    [Increment(0.01)]
    public float RunStartTreshold
    {
        get
        {
            if (CollisionGridInstance)
                return CollisionGridInstance.m_runThreshold;
            return 0f;
        }
        // Writes the grid's run threshold only when a grid exists, then notifies.
        set
        {
            if (CollisionGridInstance)
            {
                CollisionGridInstance.m_runThreshold = value;
                OnPropertyChanged("RunStartTreshold");
            }
        }
    }    
    
    [Category("Touch Control Parameters")]
    [DisplayName("Swipe Speed")]
    [Increment(0.1)]
    public float SwipeSpeed
    {
        // Goes through the grid's SwipeSpeed property rather than a field, unlike the other touch
        // values.
        get
        {
            if (CollisionGridInstance)
                return CollisionGridInstance.SwipeSpeed;
            return 0f;
        }
        set
        {
            if (CollisionGridInstance)
            {
                CollisionGridInstance.SwipeSpeed = value;
                OnPropertyChanged("SwipeSpeed");
            }
        }
    }

    [Category("Touch Control Parameters")]
    [DisplayName("Trace States")]
    public void DisplayHistory()
    {
        // Does nothing when no CollisionGrid is in the scene.
        if (CollisionGridInstance)
            CollisionGridInstance.displayHistory();
    }
}
