/*
 * Lists creatures for purchase. Init clones one item per creature definition and indexes them by
 * id. Show first sets which items are visible, then refreshes data on the visible ones.
 * UpdateButtons shows only the creatures the current planet offers for purchase and gives the ad
 * button to the last visible item in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Clicker
{
    public class UICreatures : UIBase
    {
        [SerializeField] private CreaturesBankItem itemTemplate;
        
        private List<CreaturesBankItem> items;
        /// <summary>
        /// Keyed by creature id; Dictionary.Add throws if the creature data repeats an id.
        /// </summary>
        private Dictionary<int, CreaturesBankItem> itemsByCreature;
        
        public override void Init()
        {
            base.Init();
            
            items = new List<CreaturesBankItem>();
            itemsByCreature = new Dictionary<int, CreaturesBankItem>();
            foreach (var creature in Core.GameData.Creatures.creatures)
            { 
                var item = Instantiate(itemTemplate);
                item.transform.SetParent(itemTemplate.transform.parent);
                item.transform.localScale = Vector3.one;
                item.Init(creature.id);
                items.Add(item);
                itemsByCreature.Add(creature.id, item);
            }
            
            itemTemplate.gameObject.SetActive(false);
        }

        public override void Show()
        {
            base.Show();
            // Runs first so activeInHierarchy below reflects current availability; hidden items
            // are not refreshed.
            UpdateButtons();
            foreach (var item in items)
            {
                if (item.gameObject.activeInHierarchy)
                {
                    item.updateData();
                }
            }
        }
        
        public void UpdateButtons()
        {
            if(Core.Player.PlanetsSave.CurrentPlanet == null)
            {
                // With no current planet, items keep their previous visibility and ad buttons.
                return;
            }
            foreach (var item in items)
            {
                item.gameObject.SetActive(false);
                // Everything is reset first so no item keeps an old ad button.
                item.SetAdsButtonActive(false);
            }
            var available = Core.Player.PlanetsSave.CurrentPlanet.GetAvailableForPurchaseCreatures();
            foreach (var item in items)
            {
                var id = item.creatureData.id;
                var active = available.Contains(id);
                item.gameObject.SetActive(active);
            }
            // Walks backwards to the last visible item, turns on only its ad button and returns;
            // if none is visible, no ad button shows.
            for (var i = items.Count - 1; i >= 0; i--)
            {
                if(items[i].gameObject.activeInHierarchy)
                {
                    items[i].SetAdsButtonActive(true);
                    return;
                }
            }
        }

    }
}
