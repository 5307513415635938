/*
 * Builds one list entry per epoch in game data by cloning a template, then keeps the entries in
 * step with player state. Init must run before the other methods, since it creates the items list
 * and subscribes to player changes and epoch selection. An entry is shown only if the current
 * planet has that epoch, and it is flagged when its epoch lacks room to spawn. The selected entry
 * gets an arrow and a non-interactable button. An epoch passed to SetNewEpochId shows its intro
 * panel on the first click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Clicker
{
    public class EpochsList : MonoBehaviour
    {
        [SerializeField] EpochListItem templateItem;
        List<EpochListItem> items;

        int newEpochId;

        /// <summary>
        /// Linear search that returns the first entry whose epoch id matches, or null if none does.
        /// </summary>
        public EpochListItem GetItem(int epochId)
        {
            foreach (EpochListItem item in items)
            {
                if (item.epoch.id == epochId)
                {
                    return item;
                }
            }
            return null;
        }

        public void SetNewEpochId(int epochId)
        {
            newEpochId = epochId;
        }

        /// <summary>
        /// Invokes the button's click, so selection and the new-epoch panel run exactly as for a
        /// tap.
        /// </summary>
        public void OpenEpoch(int epochId)
        {
            foreach(EpochListItem item in items)
            {
                if (item.epoch.id == epochId)
                    item.btn.onClick.Invoke();
            }
        }

        public void Init()
        {
            items = new List<EpochListItem>();

            foreach (EpochData epoch in Core.GameData.Epochs.epochs)
            {
                EpochListItem item = Instantiate(templateItem);
                // Each clone joins the template's parent and is moved to first sibling, so the
                // last epoch in data ends up at the top.
                item.transform.SetParent(templateItem.transform.parent);
                item.transform.localScale = Vector3.one;
                item.transform.SetAsFirstSibling();
                item.epoch = epoch;
                item.epochIconImage.sprite = epoch.EpochIcon;

                // Copied into a local so each listener keeps its own epoch id instead of the loop
                // variable.
                int _epochId = epoch.id;
                item.btn.onClick.AddListener(() => {
                    GameManager.gameView.SelectEpoch(_epochId);

                    if (_epochId == newEpochId)
                    {
                        Core.UI.newEpoch.Show(_epochId);
                        // Reset to 0 so the intro panel appears only on the first click.
                        newEpochId = 0;
                    }
                });

                items.Add(item);
            }

            // The template stays in the hierarchy only as a hidden source for clones.
            templateItem.gameObject.SetActive(false);

            Core.Player.OnChanged += onPlayerChanged;
            GameManager.onEpochSelected += onEpochSelected;
        }

        void onEpochSelected()
        {
            updateEpochArrow();
        }

        private void OnEnable()
        {
            onPlayerChanged();
        }

        void onPlayerChanged()
        {
            if (!Core.Player.Initialized)
                return;

            UpdateEpochAvailbale();
            updateEpochArrow();
        }

        public void UpdateEpochAvailbale()
        {
            if (Core.Player.PlanetsSave.CurrentPlanet == null)
            {
                Debug.LogWarning("Current planet is null");
                return;
            }

            foreach (EpochListItem item in items)
            {
                item.gameObject.SetActive(Core.Player.PlanetsSave.CurrentPlanet.epochs.Contains(item.epoch.id));

                if (GameManager.gameController != null && GameManager.gameController.epochById != null)
                {
                    // Looks up every listed epoch id in epochById. The alert turns on when that
                    // epoch reports not enough space to spawn.
                    var alert = !(GameManager.gameController.epochById[item.epoch.id].EnoughSpaceForSpawn);
                    item.alertImage.gameObject.SetActive(alert);
                }
                else
                {
                    item.alertImage.gameObject.SetActive(false);
                }
            }
        }

        void updateEpochArrow()
        {
            if (GameManager.gameView == null)
                return;

            foreach (EpochListItem item in items)
            {
                item.arrowImage.gameObject.SetActive(GameManager.gameView.selectedEpochId == item.epoch.id);
                // The selected entry's button is disabled, so it cannot be selected again.
                item.btn.interactable = !(GameManager.gameView.selectedEpochId == item.epoch.id);
            }
        }
    }
}
