/*
 * Keeps one persistent component that starts the Galaxy SDK, signs the user in and lets the SDK
 * process its data each frame. OnEnable initializes the SDK, creates the authentication listener
 * and requests sign-in, in that order. When sign-in succeeds, the listener's success callback
 * records the user's ID and adds the stats-and-achievements component, plus the storage component
 * when the user is also logged on. OnDisable removes those feature components and disposes the
 * listener, and only the kept singleton shuts the SDK down when destroyed. The query methods wrap
 * SDK calls and return false or null when the SDK throws.
 */
using UnityEngine;
using Galaxy.Api;
using UnityEngine.UI;
using DoozyUI;
using UnityEngine.EventSystems;
using SelviVio;

namespace Galaxy
{
    // This class handles initializing and shutting down GalaxyPeer and updating its data on every frame
    public class GalaxyManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to wake; the nested AuthenticationListener reaches the manager
        /// only through this field.
        /// </summary>
        public static GalaxyManager Instance = null;
		public StatsAndAchievements StatsAndAchievements;
		public Storage Storage;
		/// <summary>
		/// Static so the nested listener can set it; it keeps its default value until OnAuthSuccess
		/// runs.
		/// </summary>
		private static GalaxyID myGalaxyID;
		/// <summary>
		/// True only when GalaxyInstance.Init returned without throwing; OnEnable goes on to sign
		/// in either way.
		/// </summary>
		private bool galaxyFullyInitialized = false;
		public AuthenticationListener authListener = null;

        private readonly string clientID = "YOUR_CLIENT_ID";
        private readonly string clientSecret = "YOUR_CLIENT_SECRET";

		public GalaxyID MyGalaxyID
		{
			get { return myGalaxyID; }
		}

		public bool GalaxyFullyInitialized
		{
			get { return galaxyFullyInitialized; }
		}

        private void Awake()
        {
            // The first instance survives scene loads; a later one removes only its own component
            // and leaves its GameObject in place.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(this);
            }
        }

		private void OnEnable()
		{
			// Init must come before any other SDK call, and the listener is created before SignIn
			// so it already exists when the sign-in result is delivered.
			Init();
			ListenersInit();
			SignIn();
		}

		private void Update()
		{
			// Lets the SDK process pending data and run listener callbacks, such as those in
			// AuthenticationListener, during Update.
			GalaxyInstance.ProcessData();
		}

		private void OnDisable()
		{
			ShutdownAllFeatureClasses();
			ListenersDispose();
		}

		private void OnDestroy()
		{
			// Only the kept instance shuts the SDK down; a removed duplicate leaves it running.
			if (Instance == this)
			{
				GalaxyInstance.Shutdown(true);
				Instance = null;
			}
            Destroy(this);
		}

		private void ListenersInit()
		{
			// Reuses an existing listener, so enabling the component again does not create a
			// second one.
			if(authListener == null)
			{
				authListener = new AuthenticationListener();
			}
		}

		private void ListenersDispose()
		{
			if(authListener != null)
			{
				authListener.Dispose();
				authListener = null;
			}
		}

		public void StartStatsAndAchievements()
		{
			if(StatsAndAchievements == null)
			{
				// The null check means repeated calls, for example on a second successful sign-in,
				// add the component only once.
				StatsAndAchievements = gameObject.AddComponent<StatsAndAchievements>();
			}
		}

		public void ShutdownStatsAndAchievements()
		{
			// The field is not cleared here; Unity reports the destroyed component as null once
			// destruction finishes at frame end, and after that StartStatsAndAchievements can add
			// a new one.
			if(StatsAndAchievements != null)
			{
				Destroy(StatsAndAchievements);
			}
		}

		public void StartStorage()
		{
			if(Storage == null)
			{
				Storage = gameObject.AddComponent<Storage>();
			}
		}

		public void ShutdownStorage()
		{
			if(Storage != null)
			{
				Destroy(Storage);
			}
		}

		public void ShutdownAllFeatureClasses()
		{
			ShutdownStatsAndAchievements();
			ShutdownStorage();
		}

        // ==========================================
        // 
        // GalaxyInstance wrapping functions
        //
        // ==========================================

        private void Init()
        {
            InitParams initParams = new InitParams(clientID, clientSecret);

            Debug.Log("Initializing GalaxyPeer instance...");
            try
            {
                GalaxyInstance.Init(initParams);
                galaxyFullyInitialized = true;
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.LogWarning("Init failed for reason " + e.ToString());
                galaxyFullyInitialized = false;
            }
        }

        private void SignIn()
        {
            Debug.Log("Signing user in...");
            try
            {
                GalaxyInstance.User().SignIn();
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.LogWarning("SignIn failed for reason " + e.ToString());
            }
        }

        public bool IsSignedIn(bool silent = false)
        {
            // Stays false when the SDK throws, so an error reads the same as signed out; silent
            // only suppresses the logging.
            bool result = false;

            if (!silent) { Debug.Log("Checking SignedIn status..."); }
            try
            {
                result = GalaxyInstance.User().SignedIn();
                if (!silent) { Debug.Log("User SignedIn: " + result); }
            }
            catch (GalaxyInstance.Error e)
            {
                if (!silent) { Debug.LogWarning("Could not check user signed in status for reason " + e.ToString()); }
            }

            return result;
        }

		public bool IsLoggedOn(bool silent = false)
		{
			// Same pattern as IsSignedIn; OnAuthSuccess calls this with logging on to decide
			// whether to start storage.
			bool result = false;

			if(!silent) { Debug.Log("Checking LoggedOn status..."); }
			try
			{
				result = GalaxyInstance.User().IsLoggedOn();
				if(!silent) { Debug.Log("User logged on: " + result); }
			}
			catch (GalaxyInstance.Error e)
			{
				if (!silent) { Debug.LogWarning("Could not check user logged on status for reason " + e.ToString()); }
			}

			return result;
		}

        public bool IsDlcInstalled(ulong productID)
        {
            // False both when the DLC is absent and when the check throws.
            bool result = false;

            Debug.Log("Checking is DLC " + productID + " installed");
            try
            {
                result = GalaxyInstance.Apps().IsDlcInstalled(productID);
                Debug.Log("DLC " + productID + " installed " + result);
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.LogWarning("Could not check is DLC " + productID + " installed for reason " + e.ToString());
            }

            return result;
        }

        public string GetCurrentGameLanguage()
        {
            // Null is returned if the SDK throws.
            string result = null;

            Debug.Log("Checking current game language");
            try
            {
                result = GalaxyInstance.Apps().GetCurrentGameLanguage();
                Debug.Log("Current game language is " + result);
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.Log("Could not check current game language for reason " + e.ToString());
            }

            return result;
        }

        // This class wraps login events
        public class AuthenticationListener : GlobalAuthListener
		{
			public override void OnAuthSuccess()
			{
				Debug.Log("Successfully signed in");
				// Depends on Instance being set, which Awake does before OnEnable starts sign-in.
				myGalaxyID = GalaxyInstance.User().GetGalaxyID();
				Instance.StartStatsAndAchievements();
				// Storage starts only when the user is logged on as well as signed in; stats and
				// achievements start in either case.
				if(Instance.IsLoggedOn())
				{
					Instance.StartStorage();
				}
			}
			public override void OnAuthFailure(FailureReason failureReason)
			{
				Debug.LogWarning("Failed to sign in for reason " + failureReason);
			}
			public override void OnAuthLost()
			{
				Debug.LogWarning("Authorization lost");
			}
		};
    }
}
