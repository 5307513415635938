/*
 * Shop row for one creature, sold for soft money, hard money or a rewarded ad. Init must run
 * before any click or updateData, because both read creatureData; updateData returns early while
 * it is null. A soft or hard purchase reads the current planet's multiplied price and checks
 * funds. It then asks the game controller to place the creature, and only then spends money and
 * records the purchase. Ad purchases share one static counter across every row, capped per session
 * by game data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class CreaturesBankItem : MonoBehaviour
    {
        [SerializeField] Button softBtn;
        [SerializeField] Button hardBtn;
        [SerializeField] Button adsBtn;

        [SerializeField] Text softPriceField;
        [SerializeField] Text hardPriceField;
        [SerializeField] Text nameField;

        [SerializeField] Text softSpeedField;
        [SerializeField] Text purchasesNumberField;
        [SerializeField] Image iconImage;
        [SerializeField] PurchaseButtonDisabler buttonDisabler;

        //
        // Private Members
        //

        public CreatureData creatureData;
        /// <summary>
        /// Static, so every row counts toward the same limit checked in SetAdsButtonActive.
        /// </summary>
        static int adsPurchases;

        //
        // Public Methods
        //

        public void Init(int creatureId)
        {
            creatureData = Core.GameData.Creatures.Get(creatureId);

            nameField.text = Core.Localizator.Get(creatureData.creatureName);
            iconImage.sprite = creatureData.CreatureSprite;
        }

        //
        // Unity Methods
        //

        private void Awake()
        {
            softBtn.onClick.AddListener(() =>
            {
                Price price = Core.Player.PlanetsSave.CurrentPlanet.GetCreatureSoftPriceWithMultiplayer(creatureData.id);
                tryToBuy(price);
            });

            hardBtn.onClick.AddListener(() =>
            {
                Price price = Core.Player.PlanetsSave.CurrentPlanet.GetCreatureHardPriceWithMultiplayer(creatureData.id);
                tryToBuy(price);
            });

            adsBtn.onClick.AddListener(() =>
            {
                // Disabled until onAdsShown or OnEnable turns it back on, so repeated taps cannot
                // start more ads while one is pending.
                adsBtn.interactable = false;
                Core.Ads.ShowRewarded(onAdsShown, Mediation.AdsPlacement.monster, creatureData.creatureName);
            });
        }

        public void updateData()
        {
            if (creatureData == null)
                return;

            // The shown count adds this creature's soft and hard purchases on the current planet.
            int purchasesNumber = Core.Player.PlanetsSave.CurrentPlanet.GetCreaturePurchasesSoft(creatureData.id) +
                Core.Player.PlanetsSave.CurrentPlanet.GetCreaturePurchasesHard(creatureData.id);

            purchasesNumberField.text = string.Format(Core.Localizator.Get("monster_purchases_number"), purchasesNumber);
            softSpeedField.text = string.Format(Core.Localizator.Get("monster_soft_speed"), NUtils.FormatMoney(creatureData.GetSoftPerSecond()));

            Price softPrice = Core.Player.PlanetsSave.CurrentPlanet.GetCreatureSoftPriceWithMultiplayer(creatureData.id);
            Price hardPrice = Core.Player.PlanetsSave.CurrentPlanet.GetCreatureHardPriceWithMultiplayer(creatureData.id);

            softPriceField.text = NUtils.FormatMoney(softPrice.priceValue);
            hardPriceField.text = NUtils.FormatMoney(hardPrice.priceValue);

            // Only the soft price is passed to the disabler.
            buttonDisabler.SetPrice(softPrice);
        }

        private void OnEnable()
        {
            // Makes the ad button usable again whenever the row is re-enabled, even if onAdsShown
            // has not run.
            adsBtn.interactable = true;
        }

        /// <summary>
        /// Reward callback. It re-checks the cap before adding the creature, so the ad that reaches
        /// the limit also hides the button.
        /// </summary>
        private void onAdsShown()
        {
            adsBtn.interactable = true;
            adsPurchases++;
            SetAdsButtonActive(true);
            GameManager.gameController.AddCreatureRandomPosition(creatureData.id);
            Core.Audio.PlayUI(AudioManager.UISoundType.Upgrade);
        }

        public void SetAdsButtonActive(bool active)
        {
            // Visible only when active is true and the counter is below the limit. With a limit of
            // 3, the third rewarded ad raises adsPurchases to 3 and hides the button.
            adsBtn.gameObject.SetActive(active && adsPurchases < Core.GameData.Gameplay.adsCreaturePurchasesPerSession);
        }

        //
        // Private Methods
        //

        private void tryToBuy(Price price)
        {
            if (Core.Player.EnoughMoney(price))
            {
                // Money is spent only after placement succeeds. A false result means there is no
                // room, so the epoch's no-space panel opens and nothing is charged.
                bool canBuy = GameManager.gameController.AddCreatureRandomPosition(creatureData.id);

                if (canBuy)
                {
                    Core.Audio.PlayUI(AudioManager.UISoundType.CreaturePurchase);
                    Core.Player.SpendMoney(price, GameCategory.monster, GameScreen.monsters, creatureData.creatureName);
                    // The bool records the purchase as soft when the price was soft, otherwise as
                    // hard.
                    Core.Player.PlanetsSave.CurrentPlanet.AddCreaturePurchase(creatureData.id, price.priceType == MoneyType.Soft);
                    updateData();
                    Core.Analytics.SendMonsterEvent(price.priceType, price.priceValue, creatureData.creatureName, Core.Player.PlanetsSave.currentPlanetId.ToString(), creatureData.creatureRank);
                }
                else
                {
                    EpochData epoch = Core.GameData.Epochs.GetByCreatureId(creatureData.id);
                    Core.UI.noSpace.Show(epoch.id);
                }
            }
            else
            {
                // Missing hard money opens its own panel; missing soft money switches the UI to
                // the soft bank state.
                if (price.priceType == MoneyType.Hard)
                {
                    Core.UI.notEnoughHardMoney.Show();
                }
                else if (price.priceType == MoneyType.Soft)
                {
                    Core.UI.SetState(UIState.BankSoft);
                }
            }
        }
    }
}
