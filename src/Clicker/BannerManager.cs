/*
 * Shows the bottom banner only on planets listed in the remote settings, and only once the
 * player's collection holds a given monster ID; it hides the banner while any UI is showing.
 * AuthManager's title-data load sets the monster ID and the planets, Core activates this object
 * after the game scene loads, and from then on Update syncs the banner every frame.
 */
using System.Collections.Generic;
using Mediation;
using UnityEngine;

namespace Clicker
{
    public class BannerManager: MonoBehaviour
    {
         /// <summary>
         /// Used until the remote settings supply a positive value.
         /// </summary>
         private int startMonster = 100;
         private List<int> planets = new List<int>();
         private bool active;
         private bool bannerActive;

         private Mediation.AdsMediationManager adsManager;

         public void SetMonsterId(int startMonster)
         {
              this.startMonster = startMonster;
         }

         public void SetPlanets(int[] planets)
         {
              this.planets = new List<int>(planets);
         }

         public void Activate()
         {
              active = true;
         }

         bool bannerCanBeShown()
         {
              return Core.Player != null &&
                     Core.Player.PlanetsSave != null &&
                     planets != null && 
                     planets.Contains(Core.Player.PlanetsSave.currentPlanetId) &&
                     Core.Player.PlanetsSave.collection != null &&
                     Core.Player.PlanetsSave.collection.Contains(startMonster);
         }

         /// <summary>
         /// NoAds or an active VIP hides the banner and deactivates this object, which stops Update
         /// for good. bannerActive remembers the last command, so Show and Hide are sent only when
         /// the state changes.
         /// </summary>
         void Update()
         {
              if (!active) return;
              if (adsManager == null) adsManager = Core.Ads;
              if (Core.Player.NoAds == 1 || Core.Store.VipActive)
              {
                   adsManager.HideBottomBanner();
                   gameObject.SetActive(false);
                   return;
              }
              if (bannerActive)
              {
                   if (Core.UI.IsSomethingShowing() || !bannerCanBeShown())
                   {
                        bannerActive = false;
                        adsManager.HideBottomBanner();
                   }
              }
              if (!bannerActive && !Core.UI.IsSomethingShowing() && bannerCanBeShown())
              {
                   bannerActive = true;
                   adsManager.ShowBottomBanner();
              }
         }
    }
}
