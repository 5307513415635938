/*
 * Drives the game loop and keeps itself in a static instance. Awake wires the static
 * EpochsController and EpochsView, creates object pools and loads the current planet. Update then
 * routes pointer input, pays income once per second, and either spawns timed bubbles or advances
 * the scripted tutorial. Bubble timing is kept in PlayerPrefs, so bubbles owed while the game was
 * closed are spawned on the next update, up to the free space. A change of current planet clears
 * the epochs and rebuilds them from the save.
 */
using System;
using UnityEngine;
using Clicker;
namespace Clicker
{
    public delegate void OnEpochSelected();
    public class GameManager : MonoBehaviour
    {
        private static  GameManager instance;
        public static EpochsController gameController = new EpochsController();
        public static EpochsView gameView;
        /// <summary>
        /// While true, EpochController skips every write to the player's save; it is raised only
        /// inside initializePlanet.
        /// </summary>
        public static bool Prespawn;
        public static Camera cam;
        private const float UPDATE_PERIOD = 1f;
        float timeFromLastUpdate;
        public static float bubbleSpawnPeriod;
        public static bool isMagnetPurchased = false;
        public static bool isMagnetActive = true;
        public static float magnetPeriod;
        public static float timeFromLastMagnet;
        private static int currentPlanetId;
        public static int tutorialState;

        public static event OnEpochSelected onEpochSelected;
        const long ticksInSecond = 10 * 1000 * 1000;
        const long ticksInMillisecond = 10 * 1000;
        /// <summary>
        /// Persisted as milliseconds, but the setter takes raw DateTime ticks (10,000 per
        /// millisecond). When no value is stored, the default is now minus one spawn period with
        /// the period truncated to whole seconds first (7.5 s counts as 7000 ms), so a first run
        /// owes about one bubble.
        /// </summary>
        static long timeOfLastBubbleSpawn
        {
            get
            {
                return long.Parse(PlayerPrefs.GetString("timeOfLastBubbleSpawn", (DateTime.Now.Ticks / ticksInMillisecond - (int)bubbleSpawnPeriod * 1000).ToString()));
            }
            set
            {
                var v = value / ticksInMillisecond;
                PlayerPrefs.SetString("timeOfLastBubbleSpawn", v.ToString());
            }
        }

        public static float timeFromLastBubbleSpawn
        {
            get
            {
                // Elapsed seconds as a float; it goes negative if the system clock is set back
                // before the stored time.
                return (DateTime.Now.Ticks / ticksInMillisecond - timeOfLastBubbleSpawn) / 1000f;
            }
        }
        private void Awake()
        {
            instance = this;
            cam = FindObjectOfType<Camera>();
            gameView = FindObjectOfType<EpochsView>();
            // The controller is initialised before being handed to the view, and
            // UpdateCurrentPlanet below relies on instance and gameView already being set.
            gameController.Init();
            gameView.Init(gameController);
            Core.CreatePool(Core.GameSettings.bubblePrefab.gameObject, 20);
            Core.CreatePool(Core.GameSettings.creaturePrefab.gameObject, 50);
            Core.CreatePool(Core.GameSettings.bubbleOpenParticlePrefab.gameObject, 10);
            Core.CreatePool(Core.GameSettings.mergeParticlePrefab.gameObject, 10);
            Core.Player.OnChanged += onPlayerChanged;

            UpdateCurrentPlanet();

            // Default player data starts the tutorial at state 1; otherwise it is skipped.
            tutorialState = Core.Player.DefaultData ? 1 : TutorialState.Complete;
        }

        public static void callOnEpochSelected()
        {
            if (onEpochSelected != null)
            {
                onEpochSelected();
            }
        }

        public static void UpdateCurrentPlanet()
        {
            currentPlanetId = Core.Player.PlanetsSave.CurrentPlanet.planetId;
            // currentPlanetId is updated first so the onPlayerChanged call at the end sees no
            // planet change and does not rebuild again.
            instance.initializePlanet(Core.Player.PlanetsSave.CurrentPlanet);
            gameView.SelectEpoch(1);
            instance.updateTimers();
			instance.onPlayerChanged();
        }
        private void OnDestroy()
        {
            Core.Player.OnChanged -= onPlayerChanged;
        }

        private void onPlayerChanged()
        {
            if (!Core.Player.Initialized)
            {
                return;
            }
            // Only a switch of current planet triggers a rebuild; other player changes are ignored
            // here.
            if (currentPlanetId != Core.Player.PlanetsSave.CurrentPlanet.planetId)
            {
                UpdateCurrentPlanet();
            }

        }



        private void initializePlanet(PlanetSave planet)
        {
            // Prespawn stops EpochController writing to the save while the save is being replayed.
            // Without it, each creature added here would also be appended to planet.creatures
            // during this foreach, and each bubble would be counted into the save again. Clearing
            // runs under Prespawn too, so removing the existing entities does not delete them from
            // the save.
            Prespawn = true;

            gameView.ClearBubbles();
            gameController.ClearAll();
            foreach (var creature in planet.creatures)
            {
                gameController.AddCreature(creature, GetRandomPointInCameraView(),false,false);
            }
            for (int i = 0; i < planet.bubbles; i++)
            {
                spawnBubble();
            }
            Prespawn = false;
        }

        private void Update()
        {
            updateInput();
            updateGame();
            // Before the tutorial completes, timed bubble spawning is handled inside
            // updateTutorial instead.
            if(tutorialState == TutorialState.Complete)
            {
                updateBubbles();
            }
            else
            {
                updateTutorial();
            }
             
        }

        void updateInput()
        {

            // Editor builds use the left mouse button as pointer 0; all other platforms route each
            // touch with its fingerId.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Any open UI panel blocks world input, and the return leaves updateInput
                    // entirely.
                    if (Core.UI.IsSomethingShowing())
                    {
                        return;
                    }
                    var mousePos = Input.mousePosition;
                    // A zero-direction ray tests the point itself, so the press goes to one
                    // collider under the cursor, while the release below reaches every EntityView
                    // under it.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
                    if (hit)
                    {
                        EntityView ev = hit.transform.gameObject.GetComponent<EntityView>();
                        if (ev != null)
                        {
                            ev._OnMouseDown(0);
                        }
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    if (Core.UI.IsSomethingShowing())
                    {
                        return;
                    }

                    var mousePos = Input.mousePosition;

                    RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
                    foreach (var hit in hits)
                    {
                        EntityView ev = hit.transform.gameObject.GetComponent<EntityView>();
                        if (ev != null)
                        {
                            ev._OnMouseUp(0);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < Input.touchCount ; i++)
                {
                    var touch = Input.GetTouch(i);

                    if (touch.phase == TouchPhase.Began)
                    {

                        if (Core.UI.IsSomethingShowing())
                        {
                            // Returning here also skips the remaining touches of this frame, not
                            // just this one.
                            return;
                        }

                        var touchPos = touch.position;

                        var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPos), Vector2.zero);

                        if (hit)
                        {
                            EntityView ev = hit.transform.gameObject.GetComponent<EntityView>();
                            if (ev != null)
                            {
                                ev._OnMouseDown(touch.fingerId);
                            }
                        }


                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        if (Core.UI.IsSomethingShowing())
                        {
                            return;
                        }

                        var touchPosition = touch.position;
                        RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(touchPosition), Vector2.zero);
                        foreach (var hit in hits)
                        {
                            EntityView ev = hit.transform.gameObject.GetComponent<EntityView>();
                            if (ev != null)
                            {
                                ev._OnMouseUp(touch.fingerId);
                            }
                        }
                    }            
                }
            }
        }

        /// <summary>
        /// Seconds spent in the current tutorial state; states 1 and 3 reset it so the next hint
        /// appears after a delay.
        /// </summary>
        float tutorialTimer = 0;
        void updateTutorial()
        {
            // States 1 to 7 script the first bubbles and hand hints. This method never advances
            // states 2, 4 and 5; there it only shows the hint once the timer passes its threshold,
            // so they wait until tutorialState is changed outside this switch. From 8 on, the
            // default case adds one per frame, so the extra bubbles at 300, 600, 900, 1300 and
            // 1600 come after a count of frames, not seconds, and 1600 ends the tutorial.
            switch (tutorialState)
            {
                case 1:
                    spawnBubble();
                    tutorialState++;
                    tutorialTimer = 0;
                    Core.Analytics.SendTutorialEvent(1);
                    break;
                case 2:
                    tutorialTimer += Time.deltaTime;
                    if(tutorialTimer>1)
                    {
                        Core.UI.tutorial.SetHandActive(true);
                        Core.UI.tutorial.HandToPointPulse(gameView.bubbleViews[0].transform.position);
                    }
                    break;
                case 3:
                    spawnBubble();
                    tutorialState++;
                    Core.UI.tutorial.SetHandActive(false);
                    tutorialTimer = 0;
                    Core.Analytics.SendTutorialEvent(3);
                    break;
                case 4:
                    tutorialTimer += Time.deltaTime;
                    if (tutorialTimer > 1.5f)
                    {
                        Core.UI.tutorial.SetHandActive(true);
                        Core.UI.tutorial.HandToPointPulse(gameView.bubbleViews[0].transform.position);
                    }
                    break;
                case 5:
                    tutorialTimer += Time.deltaTime;
                    if (tutorialTimer > 1f)
                    {
                        Core.UI.tutorial.SetHandActive(true);
                        Core.UI.tutorial.SetCreatureActive(true);
                        Core.UI.tutorial.HandPointToFrom(gameView.creatureViews[0].transform.position, gameView.creatureViews[1].transform.position);
                    }
                    break;
                case 6:
                    Core.UI.tutorial.SetHandActive(false);
                    Core.UI.tutorial.SetCreatureActive(false);
                    tutorialState++;
                    break;
                case 7:
                    spawnBubble();
                    tutorialState++;
                    break;

                case 300:
                    spawnBubble();
                    spawnBubble();
                    tutorialState++;
                    break;
                case 600:
                    spawnBubble();
                    tutorialState++;
                    break;
                case 900:
                    spawnBubble();
                    spawnBubble();
                    tutorialState++;
                    break;
                case 1300:
                    spawnBubble();
                    tutorialState++;
                    break;
                case 1600:
                    spawnBubble();
                    tutorialState = TutorialState.Complete;
                    // After five seconds the VIP offer is shown only if the store has finished
                    // initialising.
                    Core.WaitBefore(5, () =>
                    {
                        if (Core.Store.IsInitialized)
                        {
                            Core.UI.vip.Show();
                            Core.UI.game.enableVipIfNeeded();
                        }
                    });
                    break;
                default:
                    tutorialState++;
                    break;
            }

            // Timed bubbles resume as soon as the scripted states 1 to 7 are over, alongside the
            // frame-counted states.
            if (tutorialState > 7)
            {
                updateBubbles();
            }
        }

        void updateMagnet()
        {
            if (!isMagnetActive) return;
            if (!isMagnetPurchased) return;

            timeFromLastMagnet += Time.deltaTime;
            if (timeFromLastMagnet >= magnetPeriod)
            {
                if (magnetAction())
                {
                    timeFromLastMagnet = 0;
                }
            }
        }

        bool magnetAction()
        {
            for (int i = 0; i < gameView.creatureViews.Count; i++)
            {
                for (int j = i + 1; j < gameView.creatureViews.Count; j++)
                {
                    if (gameView.creatureViews[i].creatureController.creatureId == gameView.creatureViews[j].creatureController.creatureId)
                    {
                        bool res = gameView.creatureViews[i].tryMerge(gameView.creatureViews[j]);
                        if (res) return true;
                    }
                }
            }

            return false;
        }
        void updateBubbles()
        {
            // A negative elapsed time resets the stamp to now so spawning can continue.
            if (timeFromLastBubbleSpawn < 0)
            {
                timeOfLastBubbleSpawn = DateTime.Now.Ticks;
            }
            // Spawns one bubble per elapsed period: 25 s elapsed with a 10 s period gives n = 2.
            // Each success restamps the time to now, so the leftover 5 s is dropped. A full epoch
            // breaks the loop without restamping, so the owed time stays for later frames.
            int n = Mathf.FloorToInt(timeFromLastBubbleSpawn / bubbleSpawnPeriod);
            for (int i = 0; i < n; i++)
            {
                if (spawnBubble())
                {
                    timeOfLastBubbleSpawn = DateTime.Now.Ticks;
                }
                else
                {
                    break;
                }
            }
        }

        bool spawnBubble()
        {
            // Bubbles always go into the first epoch in the list; the view spawns one only when
            // the count was accepted.
            if (gameController.epochsList[0].SpawnBubble())
            {
                gameView.SpawnBubble();
                // The period is recomputed after every spawn so upgrade or booster changes apply
                // to the next bubble.
                updateTimers();
                return true;
            }

            return  false;
        }

        void updateTimers()
        {
            var upgradeData = Core.GameData.Upgrades.UpgradeByType(UpgradeType.BubbleTime);
            var upgradeProgress = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.BubbleTime);
            // The BubbleTime upgrade's total value at the current level gives the period in
            // seconds; an active bubble booster halves it, e.g. 10 s becomes 5 s.
            bubbleSpawnPeriod = upgradeData.TotalValue(upgradeProgress.upgradeIndex);
            if (Core.Boosters.IsBubbleActive)
            {
                bubbleSpawnPeriod = bubbleSpawnPeriod / 2;
            }
        }

        UpgradeData magnetUpgradeData;
        void updateGame()
        {
            timeFromLastUpdate += Time.deltaTime;
            if (timeFromLastUpdate >= UPDATE_PERIOD)
            {
                gameController.Step(UPDATE_PERIOD);
                // Subtracting rather than resetting keeps the leftover fraction, so income
                // averages one step per second; at most one step runs per frame.
                timeFromLastUpdate -= UPDATE_PERIOD;

            }
        }

        public static Vector3 GetRandomPointInCameraView()
        {
            // orthographicSize is half the visible height, and the width follows the screen aspect
            // ratio.
            float viewHeight = Camera.main.orthographicSize * 2;
            float viewWidth = viewHeight / Screen.height * Screen.width;
            float x = 0;
            // y spans from a quarter of the height below the origin to about 31% above it, and x
            // spreads wider below (±40% of the width) than above (about ±21%). With a height of
            // 10, y falls between -2.5 and about 3.08.
            float y = UnityEngine.Random.Range(-viewHeight / 4, viewHeight / 3.25f);
            if (y < 0)
            {
                x = UnityEngine.Random.Range(-viewWidth / 2.5f, viewWidth / 2.5f);
            }
            else
            {
                x = UnityEngine.Random.Range(-viewWidth / 4.75f, viewWidth / 4.75f);
            }
            return new Vector3(x, y, 0);
        }

        public static bool IsInCameraView(Vector3 point)
        {
            float viewHeight = Camera.main.orthographicSize * 2;
            float viewWidth = viewHeight / Screen.height * Screen.width;
            // The accepted box is asymmetric around the world origin: x from -40% to +33% of the
            // width, y from about -29% to +33% of the height.
            Vector2 xRange = new Vector2(-viewWidth / 2.5f, viewWidth / 3f);
            Vector2 yRange = new Vector2(-viewHeight / 3.5f, viewHeight / 3f);

            return point.x >= xRange.x && point.x <= xRange.y &&
                   point.y >= yRange.x && point.y <= yRange.y;
        }
    }
}
