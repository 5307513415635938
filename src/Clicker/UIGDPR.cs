/*
 * Shows a consent panel until the player accepts. Trigger shows it only when the "gdpr" flag is
 * not 1; OK sets the flag and hides the panel after half a second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIGDPR : UIBase 
    {
        [SerializeField] private Button okBtn;
        [SerializeField] private Button linkBtn;

        private bool shown
        {
            // A missing key reads as 0, so a fresh install counts as not yet shown.
            get => PlayerPrefs.GetInt("gdpr", 0) == 1;
            set => PlayerPrefs.SetInt("gdpr", value ? 1 : 0);
        }

        public override void Init()
        {
            base.Init();
            okBtn.onClick.AddListener(() =>
            {
                shown = true;
                Core.WaitBefore(0.5f, () => { Hide(); });
            });
            linkBtn.onClick.AddListener(() =>
            {
                Application.OpenURL(
                    "https://privacy.example/policy");
            });

        }

        public void Trigger()
        {
            if (!shown)
            {
                Show();
            }
        }
    }
}
