/*
 * Animates a fake loading bar by moving the progress rect's right anchor. Progress grows at a
 * random, slowing rate and stops at 0.8 until SetComplete, which jumps it to 1.
 */
using UnityEngine;

namespace Clicker
{
    public class UILoader : UIBase
    {
        [SerializeField] private RectTransform progress;
        
        private float progressVal;
        private bool complete;
        
        public override void Show()
        {
            base.Show();
            progressVal = 0;
        }

        public void SetComplete()
        {
            complete = true;
            progressVal = 1;
        }

        private void Update()
        {
            // The factor 1 - 1.5p falls to its 0.01 floor at about p = 0.66, so the bar crawls
            // from there on.
            progressVal += Time.deltaTime * 0.2f * Random.Range(0.1f, 2f) * Mathf.Clamp(1-progressVal*1.5f, 0.01f, 1);
            if (complete)
            {
                progressVal = Mathf.Clamp01(progressVal);
            }
            else
            {
                progressVal = Mathf.Clamp(progressVal, 0, 0.8f);
            }
            progress.anchorMax = new Vector2(progressVal, 1f);
            // Zeroing offsetMax puts the right edge exactly on the anchor.
            progress.offsetMax = Vector3.zero;
        }
    }
}
