/*
 * Binds a UI button to one store product. Start looks up the product by the serialized id, fills
 * the value and price labels, and wires the click to buy it through Core.Store by its platform id.
 * Each purchase that Core.Store.onPurchased reports refreshes the labels, so a change in VIP
 * status updates the shown amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class AppStoreButton : MonoBehaviour
    {
        [SerializeField]
        private string productId;
        [SerializeField]
        private Text valueField;
        [SerializeField]
        private Text priceField;
        private AppStoreProduct product;

        private void Start()
        {
            Core.Store.onPurchased += onSomethingPurchased;
            product = Core.GameData.GetAppStoreProductById(productId);
            updateUI();
            GetComponent<Button>().onClick.AddListener(() => {
                Core.Store.BuyProductID(product.PlatformStoreId);
            });
        }

        private void updateUI()
        {
            if(product == null)
            {
                Debug.LogError("no product for id " + productId);
                return;
            }            
            // Only the first reward drives the value label. Reward types other than hard and soft
            // money leave that label unchanged.
            Reward reward = product.rewards[0];
            switch (reward.type)
            {
                case RewardType.MoneyHard:
                    if (valueField != null)
                    {
                        // With VIP active, the bonus is applied as a whole percent before
                        // dividing. For example, bonus 1.5 and value 100 give 100 * 150 / 100 =
                        // 150.
                        if (Core.Store.VipActive)
                            valueField.text = NUtils.FormatMoney(reward.value * (int)(Core.GameData.AppStore.vip.hardMoneyBonus * 100) / 100);
                        else
                            valueField.text = NUtils.FormatMoney(reward.value);
                    }
                    break;
                case RewardType.MoneySoft:
                    if (valueField != null)
                        valueField.text = NUtils.FormatMoney(reward.value);
                    break;
            }
            if (priceField != null)
            priceField.text = Core.Store.GetPrice(product.PlatformStoreId);
        }

        private void onSomethingPurchased(AppStoreProduct product)
        {
            updateUI();
        }        
    }
}
