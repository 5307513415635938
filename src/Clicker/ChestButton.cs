/*
 * Runs a clickable chest that slides across the screen from minx to maxx and then waits before it
 * can appear again. The next allowed time and a skip count are kept in PlayerPrefs, so pauses
 * survive restarts. Player changes drive the appearance check, and an epoch selection counts as
 * skipping a visible chest. Flying off the edge, being skipped or being clicked each set a new
 * pause of 5 or 60 minutes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class ChestButton : MonoBehaviour
    {
        [SerializeField]
        private float speed = 50;
        [SerializeField]
        private float minx = -800;
        [SerializeField]
        private float maxx = 800;

        private DateTime nextChestTime
        {
            get
            {
                // Stored as DateTime ticks in a string. The default of 0 yields DateTime.MinValue,
                // so a first run counts as ready.
                long date = long.Parse(PlayerPrefs.GetString("cr2tbct34bc72tbx32dx56v3r", "0"));
                return new DateTime(date);
            }
            set
            {
                PlayerPrefs.SetString("cr2tbct34bc72tbx32dx56v3r", value.Ticks.ToString());
            }
        }
        private DateTime timeOfEpochSelection;

        private bool isChestReady
        {
            get
            {
                // Ready needs at least 5 seconds since the last epoch selection and the stored
                // pause to have passed, both measured in local time.
                return (DateTime.Now - timeOfEpochSelection).TotalSeconds >= 5 && nextChestTime <= DateTime.Now;
            }
        }

        private RectTransform t;
        private bool active;

        private int skipsCounter
        {
            get
            {
                return PlayerPrefs.GetInt("wuyfn283rtycn83etfc3rt4c", 0);
            }
            set
            {
                PlayerPrefs.SetInt("wuyfn283rtycn83etfc3rt4c", value);
            }
        }

        private int checkIndex;

        private void Awake()
        {
            t = transform as RectTransform;            
            GetComponent<Button>().onClick.AddListener(() => {
                Core.UI.chestOpen.Show();
                // Clicking opens the chest popup and starts the long 60-minute pause.
                ShowAfterNMinutes(60);
            });
            timeOfEpochSelection = System.DateTime.Now;
        }

        private void Start()
        {
            GameManager.onEpochSelected += onEpochSelected;
            Core.Player.OnChanged += onPlayerChanged;
            timeOfEpochSelection = System.DateTime.Now;
            gameObject.SetActive(false);
        }

        private void onEpochSelected()
        {
            timeOfEpochSelection = System.DateTime.Now;

            if (active)
            {
                // A chest left on screen while an epoch is chosen counts as a skip. From the third
                // skip on, the pause grows from 5 to 60 minutes.
                skipsCounter++;
                SetActive(false);
                if(skipsCounter >= 3)
                {
                    ShowAfterNMinutes(60);
                }
                else
                {
                    ShowAfterNMinutes(5);
                }
            }
        }

        public void SetActive(bool active)
        {
            this.active = active;
            gameObject.SetActive(active);
        }

        private void onPlayerChanged()
        {
            if (!active)
            {
                // Counts player changes while the chest is hidden. The chest appears only after
                // more than 10 of them, once it is ready and there are more than 4 planets in the
                // collection. The count restarts only when the chest does appear.
                checkIndex++;
                if(checkIndex > 10 && isChestReady && Core.Player.PlanetsSave.collection.Count > 4)
                {
                    checkIndex = 0;
                    Go();
                }
            }
        }

        public void Go()
        {
            active = true;
            // The chest gets a random height between 40% and 70% of its parent and starts at the
            // left bound. With the defaults it crosses 1600 units at 50 per second, which takes 32
            // seconds.
            float y = UnityEngine.Random.Range(0.4f, 0.7f);
            t.anchorMin = new Vector2(0.5f, y);
            t.anchorMax = new Vector2(0.5f, y);
            t.anchoredPosition = new Vector2(minx, 0);
            gameObject.SetActive(true);
        }

        private void Update()
        {
            // Moves right every frame while active. Reaching maxx hides it and sets the pause
            // without adding a skip.
            t.anchoredPosition += new Vector2(speed * Time.deltaTime, 0);
            if (t.anchoredPosition.x > maxx)
            {
                SetActive(false);
                if (skipsCounter >= 3)
                {
                    ShowAfterNMinutes(60);
                }
                else
                {
                    ShowAfterNMinutes(5);
                }
            }
        }

        public void ShowAfterNMinutes(long minutes)
        {
            nextChestTime = System.DateTime.Now.AddMinutes(minutes); 
            Debug.Log("Chest pause " + minutes + " minutes");
        }
    }
}
