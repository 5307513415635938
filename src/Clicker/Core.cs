/*
 * Bootstraps the game and acts as a static registry of every service, all created under one object
 * that survives scene loads. Awake builds the registry and loads the Preload scene. Once that
 * scene is loaded, initPreload creates and initializes the managers and restores the local save,
 * and Connect then signs in with a five-second timeout. Either the sign-in result or the timeout
 * leads to CheckConnection, which loads the Game scene once, online or offline. The class also
 * runs the ten-second cloud save loop, Facebook app activation and named object pools.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Mediation;
using Newtonsoft.Json.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Clicker
{
    public class Core : MonoBehaviour
    {
        public static Core Instance;
        /// <summary>
        /// Created when the class loads, so managers can subscribe to it before any save is read.
        /// Loading copies data into this object instead of replacing it.
        /// </summary>
        public static PlayerData Player = new PlayerData();
        public static ScenesLoader Loader;
        public static UICore UI;
        public static AuthManager Auth;
        public static AppStore Store;
        public static AudioManager Audio;
        public static TimeManager Time;
        public static AdsMediationManager Ads;
        public static TimersManager Timers;
        public static BoostersManager Boosters;
        public static Localization Localizator;
        public static PeriodicAds PeriodicAds;
        public static AnalyticsManager Analytics;
        public static AppsFlyerManager AppsFlyer;
        public static BannerManager Banner;
        public static GameData GameData;
        public static GameSettings GameSettings;
        public static LocalSettings LocalSettings;

        /// <summary>
        /// Set by onAuthComplete, whether the real callback or the timeout calls it, so
        /// timeoutCheck knows a result already came.
        /// </summary>
        private static bool authCallbackRecieved;
        private static bool connectedPlayfab;
        private const float authTimeout = 5f;
        private Coroutine authTimeoutCheck;
        /// <summary>
        /// Makes CheckConnection load the Game scene at most once per Connect.
        /// </summary>
        private static bool ConnectionCompleted;

        /// <summary>
        /// Needs both a successful PlayFab login and an initialized TimeManager, and Time.Init runs
        /// only on the success path.
        /// </summary>
        public static bool Connected {
            get { return connectedPlayfab && Time.Initialized; }
        }
        public static bool Initialized = false;

        /// <summary>
        /// initFirst must run first, because it creates the Loader used on the next line and sets
        /// Instance for CreateInstance.
        /// </summary>
        void Awake() {
            initFirst();
            Loader.LoadScene(ScenesLoader.Preload, onPreloadSceneLoaded);
            ///  для ускорения физики 
            Physics.autoSyncTransforms = false;
        }

        private void Start()
        {
            initFacebook();
        }

        private void initFacebook()
        {
            if (!global::Facebook.Unity.FB.IsInitialized) {
                Debug.Log("Start facebook init");
                // Initialize the Facebook SDK
                global::Facebook.Unity.FB.Init(InitCallback, null);
                Debug.Log("Start facebook init with app id " + global::Facebook.Unity.FB.AppId);
            } else
            {
                Debug.Log("Start facebook activate");
                // Already initialized, signal an app activation App Event
                global::Facebook.Unity.FB.ActivateApp();            
            }
        }

        private void InitCallback()
        {
            if (global::Facebook.Unity.FB.IsInitialized) {
                // Signal an app activation App Event
                global::Facebook.Unity.FB.ActivateApp();
                Debug.Log("Facebook is initialized");
            } else {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        /// <summary>
        /// Every return to the foreground sends Facebook an activation event, initializing the SDK
        /// first if needed.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus) {
                // Check the pauseStatus to see if we are in the foreground
                // or background
                if (global::Facebook.Unity.FB.IsInitialized) {
                    // Signal an app activation App Event
                    global::Facebook.Unity.FB.ActivateApp();
                } else {
                    global::Facebook.Unity.FB.Init(() => {
                        global::Facebook.Unity.FB.ActivateApp();
                    });
                }
            }
        }

        /// <summary>
        /// Runs action after the delay on a coroutine owned by Core, so Instance must be set. The
        /// action is cut short if the Core object is disabled or destroyed, and the delay follows
        /// scaled time.
        /// </summary>
        public static void WaitBefore(float seconds, System.Action action)
        {
            Instance.StartCoroutine(waitBefore(seconds, action));
        }

        private static System.Collections.IEnumerator waitBefore(float seconds, System.Action action)
        {
            var wait = new WaitForSeconds(seconds);
            yield return wait;
            action();
        }

        void initFirst()
        {
            Instance = this;
            // Children of Core, which every manager made by CreateInstance is, survive scene loads
            // along with it.
            DontDestroyOnLoad(gameObject);
            Loader = CreateInstance<ScenesLoader>();
        }

        /// <summary>
        /// Runs after the Preload scene loads because UICore, AdsMediationManager and
        /// AppsFlyerManager are found in the scene rather than created. All managers are created
        /// before any Init runs, since the Init methods reach other managers through these statics.
        /// LoadLocal runs last, so local progress is in Core.Player before Connect fetches the
        /// cloud copy.
        /// </summary>
        void initPreload()
        {
            GameData = new GameData();
            GameSettings = Resources.Load<GameSettings>("Data/GameSettings");
            GameSettings.creaturesIcons.Init();
            GameSettings.creaturesFxs.Init();
            LocalSettings = new LocalSettings();
            Player.OnChanged += onPlayerDataChanged;
            GameData.Init();
            
            UI = FindObjectOfType<UICore>();
            Auth = CreateInstance<AuthManager>();
            CreateInstance<GlobalEvents>();
            Store = CreateInstance<AppStore>();
            Audio = CreateInstance<AudioManager>();
            Time = CreateInstance<TimeManager>();
            Ads = FindObjectOfType<AdsMediationManager>();
            Timers = CreateInstance<TimersManager>();
            Boosters = CreateInstance<BoostersManager>();
            Localizator = CreateInstance<Localization>();
            PeriodicAds = CreateInstance<PeriodicAds>();
            Analytics = CreateInstance<AnalyticsManager>();
            AppsFlyer = FindObjectOfType<AppsFlyerManager>();
            Banner = CreateInstance<BannerManager>();
            
            Localizator.Init();
            UI.Init();
            Store.Init();
            Audio.Init();
            Timers.Init();
            Boosters.Init();
            
            Auth.LoadLocal();
            GlobalEvents.onUpdateDelta += onUpdateDelta;
        }

        /// <summary>
        /// AuthManager.SavePlayerData writes these flags, and the request flag stays true until a
        /// cloud save succeeds.
        /// </summary>
        public bool savePlayerDataInProgress { get; set; }
        public bool savePlayerDataRequest { get; set; }
        public float savePlayerDataTimer { get; set; }

        /// <summary>
        /// Counts down in seconds and calls SavePlayerData each time the value drops below zero,
        /// then restarts at 10. The timer starts at 0, so the first tick already saves. The call is
        /// made whatever savePlayerDataRequest holds.
        /// </summary>
        private void onUpdateDelta(float deltaTime)
        {
            savePlayerDataTimer -= deltaTime;
            if (savePlayerDataTimer < 0) {
                savePlayerDataTimer = 10f;
                Auth.SavePlayerData();
            }
        }
        
        /// <summary>
        /// Every player change marks a pending cloud save and rewrites the local file at once.
        /// </summary>
        void onPlayerDataChanged() 
        {
            UnityEngine.Analytics.Analytics.SendEvent("test", "test_content");
            savePlayerDataRequest = true;
            Auth.SaveLocal();
        }

        private void onPreloadSceneLoaded()
        {
            initPreload();
            Connect();
        }

        /// <summary>
        /// Clears the three flags so that a repeated Connect can complete again, and stops the
        /// previous timeout so it cannot fail the new login. The timeout starts before
        /// authentication, so a hanging login still ends after authTimeout seconds.
        /// </summary>
        public void Connect()
        {
            authCallbackRecieved = false;
            connectedPlayfab = false;
            ConnectionCompleted = false;

            if (authTimeoutCheck != null)
                StopCoroutine(authTimeoutCheck);
            authTimeoutCheck = StartCoroutine(timeoutCheck());
            authPlayfab();
            UI.SetState(UIState.Loading);
        }

        private System.Collections.IEnumerator timeoutCheck()
        {
            yield return new WaitForSeconds(authTimeout);
            Debug.Log("time out check");
            // When no callback came in time, this reports failure. onAuthComplete also
            // unsubscribes, so a late PlayFab result no longer reaches Core.
            if (!authCallbackRecieved) {
                Debug.LogWarning("auth time out");
                onAuthComplete(false);
            }
        }

        private void authPlayfab()
        {
            Auth.OnAuthComplete += onAuthComplete;
            Auth.Authenticate();
        }

        /// <summary>
        /// Unsubscribing first makes the result one-shot per Connect, whether it came from
        /// AuthManager or from the timeout.
        /// </summary>
        private void onAuthComplete(bool success)
        {
            Auth.OnAuthComplete -= onAuthComplete;

            Player.Init();
            connectedPlayfab = success;
            authCallbackRecieved = true;

            if (!success) {
                goOffline();
                return;
            }

            Time.Init();
            UI.PreLobbyInit();

            // With check true the Game scene loads only once Connected holds. If TimeManager is
            // not initialized at this point, a later CheckConnection call has to finish the job.
            CheckConnection(true);
        }

        private void goOffline()
        {
            UI.PreLobbyInit();
            CheckConnection(false);
        }

        /// <summary>
        /// Passing false skips the Connected test, which is how the offline path still reaches the
        /// Game scene.
        /// </summary>
        public static void CheckConnection(bool check = true)
        {
            if (ConnectionCompleted) return;

            if (Connected || !check) {
                ConnectionCompleted = true;
                UI.loader.SetComplete();
                Loader.LoadScene(ScenesLoader.Game, Instance.onGameSceneLoaded);
            }
        }

        void onGameSceneLoaded()
        {
            UI.SetState(UIState.Game);
            Initialized = true;
            Audio.PlayLobbyTheme();
            UI.moneyBox.Check();
            UI.vipDailyReward.Check();
            WaitBefore(2f, () => {
                UI.vip.ShowAgressive();
            });
            UI.gdpr.Trigger();
            Banner.Activate();
        }

        /// <summary>
        /// Reloads the Game scene, reruns the same post-load steps as the first load, and then
        /// calls the optional callback.
        /// </summary>
        public static void LoadGameScene(OnSceneLoaded callback = null)
        {
            UI.SetState(UIState.Loading);
            Loader.LoadScene(ScenesLoader.Game, () => {
                Instance.onGameSceneLoaded();
                if (callback != null)
                    callback();
            });
        }

        /// <summary>
        /// Each service lives on its own GameObject named after its type, parented under Core so it
        /// shares Core's DontDestroyOnLoad.
        /// </summary>
        public static T CreateInstance<T>() where T : MonoBehaviour
        {        
            var obj = new GameObject(typeof(T).Name);
            obj.transform.SetParent(Instance.transform);
            return obj.AddComponent<T>();
        }

        /// <summary>
        /// Pools are keyed by the prefab's name. CreatePool must run before any Get or Return,
        /// because the dictionary is created there. A second CreatePool with a name already present
        /// is ignored, even with a different count.
        /// </summary>
        private static Dictionary<string, PoolController> pools;
        public static void CreatePool(GameObject obj, int number)
        {
            if (pools == null) 
                pools = new Dictionary<string, PoolController>();
            if (pools.ContainsKey(obj.name))
                return;
            var pool = new GameObject("pool___" + obj.name).AddComponent<PoolController>();
            pool.Init(obj, number);
            pools.Add(obj.name, pool);
        }
        public static T GetFromPool<T>(string name) where T : MonoBehaviour
        {
            if (!pools.ContainsKey(name)) {
                Debug.LogError("there is no pool with the name " + name);
                return null;
            }

            return pools[name].Get<T>();
        }

        public static GameObject GetFromPool(string name)
        {
            if (!pools.ContainsKey(name)) {
                Debug.LogError("there is no pool with the name " + name);
                return null;
            }

            return pools[name].Get();
        }

        /// <summary>
        /// Finds the pool by the object's current name, so a returned object must carry the same
        /// name as the prefab it came from.
        /// </summary>
        public static void ReturnToPool(GameObject obj)
        {
            if (!pools.ContainsKey(obj.name)) {
                Debug.LogError("there is no pool with the name " + obj.name);
                return;
            }
            pools[obj.name].Return(obj);
        }
    }
}
