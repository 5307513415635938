/*
 * Upgrades panel that initializes each UpgradeItem once in Init and asks each to refresh its UI
 * every time the panel is shown. It also subscribes to player changes with a handler that does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIUpgrades : UIBase
    {
        [SerializeField]
        private UpgradeItem[] items;

        private bool attentionInitialized = false;
        public bool hasAttentions;
        private Dictionary<UpgradeType, int> attentionDic;

        public override void Init()
        {
            base.Init();

            foreach (UpgradeItem it in items)
            {
                it.Init();
            }

            Core.Player.OnChanged += onChangedPlayer;
        }

        private void onChangedPlayer()
        {
        }

        public override void Show()
        {
            base.Show();

            foreach (UpgradeItem it in items)
            {
                it.UpdateUI();
            }
        }
    }
}
