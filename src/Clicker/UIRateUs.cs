/*
 * Rating popup with star buttons. Clicking a star lights it and every star before it, and OK opens
 * the store page only for the fifth star. PlayerPrefs keep the number of shows and whether a top
 * rating was given, and Trigger uses both to decide whether to show again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIRateUs : UIBase
    {
        [SerializeField]
        private Image[] stars;
        [SerializeField]
        private Button[] starsBtn;
        [SerializeField]
        private Button okBtn;
        [SerializeField]
        private Sprite enabledStarSprite;

        private int selectedRating;

        private int showNumber
        {
            get { return PlayerPrefs.GetInt("rateus", 0); }
            set { PlayerPrefs.SetInt("rateus", value); }
        }

        private bool ratedGood
        {
            // The setter ignores its value and only writes the key, and the getter checks whether
            // the key exists, so once set it stays true.
            get { return PlayerPrefs.HasKey("rateusgood"); }
            set { PlayerPrefs.SetInt("rateusgood", 1); }
        }

        public override void Init()
        {
            base.Init();
            for (int i = 0; i < starsBtn.Length; i++)
            {
                // Copied so each listener keeps its own index instead of the shared loop variable.
                int btni = i;
                starsBtn[i].onClick.AddListener(() => {
                    for (int a = 0; a < stars.Length; a++)
                    {
                        stars[a].overrideSprite = a <= btni ? enabledStarSprite : null;
                        stars[a].color = a <= btni ? Color.white : new Color(1, 1, 1, 0.3f);
                    }
                    selectedRating = btni;
                });
            }
            okBtn.onClick.AddListener(() => {
                // selectedRating is zero-based, so 4 is the fifth star. It starts at 0 and is not
                // reset between shows.
                if (selectedRating == 4)
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.zalrarel.bomb");
                    ratedGood = true;
                }
                Hide();
            });
        }

        public override void Show()
        {
            base.Show();

            showNumber++;
        }

        public void Trigger()
        {
            // Schedules a show only while fewer than two shows are recorded and no top rating was
            // given.
            if(showNumber < 2 && !ratedGood)
            {
                Core.WaitBefore(1, () => {
                    Show();
                });
            }
        }
    }
}
