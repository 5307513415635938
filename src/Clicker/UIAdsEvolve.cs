/*
 * Offers to evolve a creature into the next one in the planet's collection order in exchange for a
 * rewarded ad. Show filters requests: it ignores the first five, respects a stored cooldown, and
 * offers only creatures with two to six entries after them. Showing the offer sets a one-hour
 * cooldown and a watched ad sets four hours. Both cooldowns are stored as UTC ticks in
 * PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIAdsEvolve : UIBase
    {
        [SerializeField] Image creature1Image;
        [SerializeField] Image creature2Image;
        [SerializeField] Button evolveBtn;

        private CreatureView requestedCreatureView;
        private int requestedCreatureId;
        private int nextCreatureId;

        private int evolveRequestsNumber;

        private DateTime nextEvolveBonusAvailable
        {
            get
            {
                // A missing key parses to 0 ticks, DateTime's minimum, so the offer counts as
                // available.
                return new DateTime(long.Parse(PlayerPrefs.GetString("2ctynyv5vb4n572c4334", "0")));
            }
            set
            {
                PlayerPrefs.SetString("2ctynyv5vb4n572c4334", value.Ticks.ToString());
            }
        }

        protected override void Awake()
        {
            base.Awake();

            evolveBtn.onClick.AddListener(() => {
                Core.Ads.ShowRewarded(onWatched, Mediation.AdsPlacement.monster_evolve, "monster_evolve");
            });
        }

        private void onWatched()
        {
            // Evolves only if the stored view still holds the creature the offer was made for.
            if (requestedCreatureView != null && requestedCreatureView.creatureController.creatureId == requestedCreatureId)
            {
                nextEvolveBonusAvailable = DateTime.UtcNow.AddHours(4);
                requestedCreatureView.Evolve(nextCreatureId);
            }
        }

        public void Show(int creatureId1, CreatureView creatureView)
        {
            // An in-memory counter that is not persisted. Calls 1 to 5 return here and the sixth
            // is the first to go further.
            evolveRequestsNumber++;

            if (evolveRequestsNumber <= 5)
                return;

            if (nextEvolveBonusAvailable > DateTime.UtcNow)
                return;

            CreatureData creatureData1 = Core.GameData.Creatures.Get(creatureId1);

            PlanetSave planet = Core.Player.PlanetsSave.CurrentPlanet;
            if (planet == null || creatureData1 == null)
                return;

            // index counts collection entries after the matched creature. With 8 entries and a
            // match at position 3, the loop passes 4 entries first, so index is 4 and
            // nextCreatureId is entry 4.
            int index = 0;
            for (int i = planet.collection.Count - 1; i >= 0; i--)
            {
                if (creatureId1 == planet.collection[i])
                {
                    // A match at the last position has no successor to evolve into.
                    if (i >= planet.collection.Count - 1)
                        return;

                    nextCreatureId = planet.collection[i + 1];
                    break;
                }
                index++;
            }

            CreatureData creatureData2 = Core.GameData.Creatures.Get(nextCreatureId);

            // Only creatures with 2 to 6 later entries, and a known successor, get the offer.
            if (index < 2 || index > 6 || creatureData2 == null)
                return;

            requestedCreatureId = creatureId1;
            requestedCreatureView = creatureView;

            creature1Image.sprite = creatureData1.CreatureSprite;
            creature2Image.sprite = creatureData2.CreatureSprite;

            nextEvolveBonusAvailable = DateTime.UtcNow.AddHours(1);
            Show();
        }
    }
}
