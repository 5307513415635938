/*
 * Builds the collection rows once in Init and refreshes their owned state on every Show. Init and
 * updateAvailable walk the epochs from epoch 1 the same way. Each row shows the creature at one
 * index from every epoch on the current level, side by side. When the index reaches the first
 * epoch's creature count, the walk moves to all next epochs of all current ones and uses a header
 * row. The two walks match step for step, so items[i] in updateAvailable is the row Init built for
 * slot i.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UICollection : UIBase
    {
        [SerializeField] private CollectionListItem listItemTemplate;
        [SerializeField] private Button settingsBtn;
        [SerializeField] private Text progressField;
        
        /// <summary>
        /// Rows in the order the walk makes them, including extra epoch-name rows; updateAvailable
        /// reads them by loop slot.
        /// </summary>
        private List<CollectionListItem> items;
        
        public override void Init()
        {
            base.Init();

            settingsBtn.onClick.AddListener(() => { Core.UI.settings.Show(); });
            
            items = new List<CollectionListItem>();
            // Example: epoch 1 has 3 creatures and branches into two epochs of 2 creatures that
            // have no successors, giving depth 8. Slots 0–2 are creature rows. Slot 3 becomes a
            // circles row plus a name row, and i jumps to 4. Slots 5–6 are rows with two ids each.
            // Slot 7 is the trailing row with an empty name.
            var depth = getCollectionDepth();
            var index = 0;
            // Epochs on the current level, read together by index.
            List<EpochData> epochData = new List<EpochData>();
            epochData.Add(Core.GameData.Epochs.GetById(1));
            for (var i = 0; i < depth; i++)
            {
                var item = Instantiate(listItemTemplate);
                // Clones go under the template's parent; the template is hidden after the loop.
                item.transform.SetParent(listItemTemplate.transform.parent);
                item.transform.localScale = Vector3.one;
                items.Add(item);
                
                // The level is used up when index equals the first epoch's creature count. This
                // slot then becomes a header instead of a creature row.
                if (index == epochData[0].creatures.Count)
                {
                    var prevCount = epochData.Count;
                    var newEpochDatas = new List<EpochData>();
                    var epochNames = new List<string>();
                    foreach (var prevEpoch in epochData)
                    {
                        foreach (var epochId in prevEpoch.nextEpochs)
                        {
                            var epochNewData = Core.GameData.Epochs.GetById(epochId);
                            newEpochDatas.Add(epochNewData);
                            epochNames.Add(epochNewData.epochName);
                        }
                    }
                    epochData.Clear();
                    epochData = newEpochDatas;
                    index = 0;
                    // A split into several epochs uses two rows: this slot's item and an extra
                    // name row.
                    if (epochNames.Count > 1)
                    {
                        var epochNameItem = Instantiate(listItemTemplate);
                        epochNameItem.transform.SetParent(listItemTemplate.transform.parent);
                        epochNameItem.transform.localScale = Vector3.one;
                        items.Add(epochNameItem);

                        // If the number of parallel epochs changed, this row draws circles for the
                        // new count. If it stayed the same, this row is blanked and hidden, and
                        // only the name row shows.
                        if (epochData.Count != prevCount)
                        {
                            item.SetCircles(epochNames.Count);   
                        }
                        else
                        {
                            item.InitEmpty();
                            item.gameObject.SetActive(false);
                        }
                        epochNameItem.SetEpochName(epochNames.ToArray());
                        // The extra row uses up the next slot. updateAvailable skips that same
                        // slot, so the item indexes stay aligned.
                        i++;
                    }
                    else
                    {
                        // After the last level the next-epoch list is empty, so this row gets an
                        // empty name array; getCollectionDepth counts it as the final slot.
                        item.SetEpochName(epochNames.ToArray());
                    }
                    continue;
                }

                var creatureIds = new List<int>();
                foreach (var epoch in epochData)
                {
                    // Every parallel epoch is indexed by the first one's position, so each needs
                    // at least as many creatures as the first.
                    creatureIds.Add(epoch.creatures[index]);
                }
                
                item.Init(creatureIds);
                index++;
            }
            
            listItemTemplate.gameObject.SetActive(false);
        }

        /// <summary>
        /// Counts slots along the chain of first successors: each epoch's creatures, one header per
        /// step, one more when the epoch branches, and one final slot. In the example, 3 + 1 + 1 +
        /// 2 + 1 = 8.
        /// </summary>
        private int getCollectionDepth()
        {
            var ret = 0;
            var epochData = Core.GameData.Epochs.epochs[0];
            while (true)
            {
                ret += epochData.creatures.Count;
                if (epochData.nextEpochs == null || epochData.nextEpochs.Count == 0)
                {
                    ret++;
                    break;
                }
                ret++;
                if (epochData.nextEpochs.Count > 1)
                {
                    ret++;
                }
                // Only the first successor is followed; sibling epochs add nothing to the count.
                epochData = Core.GameData.Epochs.GetById(epochData.nextEpochs[0]);
            }
            return ret;
        }

        public override void Show()
        {
            base.Show();
            updateAvailable();
        }

        private void updateAvailable()
        {
            // Progress is the number of creatures in the player's collection against all creature
            // definitions.
            progressField.text = string.Format(Core.Localizator.Get("collection_progress"), Core.Player.PlanetsSave.collection.Count, Core.GameData.Creatures.creatures.Length);
            var depth = getCollectionDepth();
            var index = 0;
            List<EpochData> epochData = new List<EpochData>();
            epochData.Add(Core.GameData.Epochs.GetById(1));
            for (var i = 0; i < depth; i++)
            {
                var item = items[i];
                
                if (index == epochData[0].creatures.Count)
                {
                    var newEpochDatas = new List<EpochData>();
                    foreach (var prevEpoch in epochData)
                    {
                        foreach (var epochId in prevEpoch.nextEpochs)
                        {
                            var epochNewData = Core.GameData.Epochs.GetById(epochId);
                            newEpochDatas.Add(epochNewData);
                        }
                    }
                    epochData.Clear();
                    epochData = newEpochDatas;
                    index = 0;
                    // Matches Init's header step: when there are several epochs, the name row Init
                    // added is skipped.
                    if (epochData.Count > 1)
                    {
                        i++;
                    }
                    continue;
                }

                var creatureIds = new List<int>();
                foreach (var epoch in epochData)
                {
                    creatureIds.Add(epoch.creatures[index]);
                }

                var list = new List<bool>();
                for (int j = 0; j < creatureIds.Count; j++)
                {
                    list.Add(Core.Player.PlanetsSave.collection.Contains(creatureIds[j]));
                }
                // One owned flag per parallel epoch. The second argument marks levels whose first
                // epoch has a single creature.
                item.SetAvailable(list.ToArray(), epochData[0].creatures.Count == 1);
                index++;
            }
        }
    }
}
