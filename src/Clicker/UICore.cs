/*
 * Central UI hub. Init gathers every panel under this object, including inactive ones, runs each
 * panel's Init and records which panels the Back key may close. SetState switches the top-level
 * screens for a UIState and then notifies listeners. GetGameScreen reports the screen currently in
 * view, which Reward.Take passes on as a source. Update maps Escape to closing the last active
 * closable panel, or to the quit prompt when none is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Clicker
{
    public class UICore : MonoBehaviour
    {
        public event OnUIStateChanged onStateChanged;
        public UIState state { get; private set; }

        public UILoader loader;
        public UIGame game;
        public UIBank bank;
        public UISettings settings;
        public UIMoneyButtons moneyButtons;
        public UIRewardPopup rewardPopup;
        public UIMoneyBox moneyBox;
        public UICreatures creatures;
        public UIUpgrades upgrades;
        public UIMap map;
        public UICollection collection;
        public UINextEpochChoose nextEpochSelection;
        public UINotEnoughMoney notEnoughHardMoney;
        public UIStarterPackPopup starterPackPopup;
        public UINewCreature newCreature;
        public UIMissionEmpty missionEmpty;
        public UIMissionActive missionActive;
        public UIMissionRewards missionRewards;
        public UIMissionsList missionsList;
        public UINewEpoch newEpoch;
        public HardMoneyBonus hardMoneyBonus;
        public TutorialPanel tutorial;
        public UINoSpace noSpace;
        public UIRateUs rateus;
        public UIVip vip;
        public UIVipDailyReward vipDailyReward;
        public LastMonsterAnimation lastMonsterAnimation;
        public UICoinsBooster coinsBooster;
        public UIGDPR gdpr;
        public UIAdsEvolve adsEvolve;
		public UIChestOpen chestOpen;
		public UIChestReward chestReward;
		public UIQuit quit;
		public UIReset reset;

		/// <summary>
		/// Every UIBase under this object, sorted by sibling index at the end of Init.
		/// </summary>
		public List<UIBase> allUI;
        /// <summary>
        /// Panels that Back may close. They stay in GetComponentsInChildren order because this list
        /// is filled before allUI is sorted.
        /// </summary>
        List<UIBase> backUIs;

        /// <summary>
        /// The state decides first for the bank, booster and map screens. Otherwise the first
        /// active panel among creatures, collection and the mission panels picks the screen,
        /// falling back to empty.
        /// </summary>
        public GameScreen GetGameScreen()
        {
            switch (state)
            {
                case UIState.BankHard:
                case UIState.BankSoft:
                case UIState.Boosters:
                    return GameScreen.boosters;

                case UIState.Map:
                    return GameScreen.map;

            }

            if(creatures.Active)
            {
                return GameScreen.monsters;
            }
            if(collection.Active)
            {
                return GameScreen.collection;
            }
            if(missionActive.Active || missionsList.Active || missionRewards.Active)
            {
                return GameScreen.missions;
            }

            return GameScreen.empty;
        }

        public void Init()
        {
            // Keeps the UI object alive across scene loads.
            DontDestroyOnLoad(gameObject);

            // Searched for in the whole scene rather than under this object.
            lastMonsterAnimation = FindObjectOfType(typeof(LastMonsterAnimation)) as LastMonsterAnimation;

            // The true argument includes inactive children, so panels that are currently hidden
            // are still found.
            loader = GetComponentInChildren<UILoader>(true);
            game = GetComponentInChildren<UIGame>(true);
            bank = GetComponentInChildren<UIBank>(true);
            settings = GetComponentInChildren<UISettings>(true);
            moneyButtons = GetComponentInChildren<UIMoneyButtons>(true);
            rewardPopup = GetComponentInChildren<UIRewardPopup>(true);
            creatures = GetComponentInChildren<UICreatures>(true);
            upgrades = GetComponentInChildren<UIUpgrades>(true);
            map = GetComponentInChildren<UIMap>(true);
            collection = GetComponentInChildren<UICollection>(true);
            nextEpochSelection = GetComponentInChildren<UINextEpochChoose>(true);
            moneyBox = GetComponentInChildren<UIMoneyBox>(true);
            notEnoughHardMoney = GetComponentInChildren<UINotEnoughMoney>(true);
            starterPackPopup = GetComponentInChildren<UIStarterPackPopup>(true);
            newCreature = GetComponentInChildren<UINewCreature>(true);
            missionEmpty = GetComponentInChildren<UIMissionEmpty>(true);
            missionActive = GetComponentInChildren<UIMissionActive>(true);
            missionRewards = GetComponentInChildren<UIMissionRewards>(true);
            missionsList = GetComponentInChildren<UIMissionsList>(true);
            newEpoch = GetComponentInChildren<UINewEpoch>(true);
            hardMoneyBonus = GetComponentInChildren<HardMoneyBonus>(true);
            tutorial = GetComponentInChildren<TutorialPanel>(true);
            noSpace = GetComponentInChildren<UINoSpace>(true);
            rateus = GetComponentInChildren<UIRateUs>(true);
            vip = GetComponentInChildren<UIVip>(true);
            vipDailyReward = GetComponentInChildren<UIVipDailyReward>(true);
            gdpr = GetComponentInChildren<UIGDPR>(true);
            coinsBooster = GetComponentInChildren<UICoinsBooster>(true);
            adsEvolve = GetComponentInChildren<UIAdsEvolve>(true);
            chestOpen = GetComponentInChildren<UIChestOpen>(true);
            chestReward = GetComponentInChildren<UIChestReward>(true);
            quit = GetComponentInChildren<UIQuit>(true);
            reset = GetComponentInChildren<UIReset>(true);

            allUI = new List<UIBase>(GetComponentsInChildren<UIBase>(true));

            foreach (UIBase ui in allUI)
            {
                ui.Init();
            }

            backUIs = new List<UIBase>();
            foreach (UIBase ui in allUI)
            {
                if(ui.HideWithBackButton == true)
                {
                    backUIs.Add(ui);
                }
            }

            // Compares sibling indices only, so panels under different parents are ordered by
            // their index within their own parent.
            allUI.Sort((p1, p2) => p1.transform.GetSiblingIndex().CompareTo(p2.transform.GetSiblingIndex()));
        }

		/// <summary>
		/// True if any listed panel is active; game, moneyButtons, tutorial, hardMoneyBonus, the
		/// mission panels and several popups are not checked.
		/// </summary>
		public bool IsSomethingShowing()
		{
            return noSpace.Active || newCreature.Active || newEpoch.Active || bank.Active || creatures.Active || upgrades.Active
                || map.Active || collection.Active || settings.Active || moneyBox.Active || gdpr.Active || vip.Active || vipDailyReward.Active
                || rateus.Active || loader.Active || coinsBooster.Active || nextEpochSelection.Active || adsEvolve.Active || chestOpen.Active
                || chestReward.Active || quit.Active;
		}

        public void PreLobbyInit()
        {
            
        }

        /// <summary>
        /// The new state is applied to the panels before onStateChanged fires, so listeners see the
        /// updated UI.
        /// </summary>
        public void SetState(UIState state)
        {
            this.state = state;

            updateUI();

            if (onStateChanged != null)
            {
                onStateChanged(state);
            }
        }

        /// <summary>
        /// For example, BankSoft shows game, moneyButtons and bank and hides loader and map, while
        /// Map shows only moneyButtons and map among these.
        /// </summary>
        public void updateUI()
        {
            loader.SetActive(state == UIState.Loading);
            bool bankState = (state == UIState.BankHard || state == UIState.BankSoft || state == UIState.Boosters);
            game.SetActive(state == UIState.Game || bankState);
            moneyButtons.SetActive(state == UIState.Game || bankState || state == UIState.Map);

            bank.SetActive(bankState);
            map.SetActive(state == UIState.Map);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                backAction();
            }
        }

        void backAction()
        {
            // Scans from the end so the later-listed active panel closes first; one press closes
            // at most one panel.
            for (int i = backUIs.Count - 1; i >= 0; i--)
            {
                UIBase ui = backUIs[i];

                if (ui.Active == true)
                {
                    // The map is a UI state rather than a popup, so Back returns to the Game state
                    // instead of hiding it.
                    if (ui is UIMap)
                    {
                        Core.UI.SetState(UIState.Game);
                    }
                    else
                    {
                        ui.Hide();
                    }

                    return;
                }
            }

            // With no closable panel open, Back opens the quit prompt.
            Core.UI.quit.Show();
        }
    }
}
