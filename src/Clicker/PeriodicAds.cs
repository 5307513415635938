using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// Counts the player's actions and shows an interstitial on every N-th one, unless ads are
    /// bought off or VIP is active. N comes from the title data.
    /// </summary>
    public class PeriodicAds : MonoBehaviour
    {
        private int period = 5;
        private int actions;

        public void UpdatePeriod(int period)
        {
            this.period = period;
        }

        public void Trigger()
        {
            actions++;
            if (actions < period)
                return;

            actions = 0;
            if (Core.Player.NoAds == 1 || Core.Store.VipActive)
                return;

            Core.Ads.ShowInterstitial(Mediation.AdsPlacement.periodic, "periodic");
        }
    }
}
