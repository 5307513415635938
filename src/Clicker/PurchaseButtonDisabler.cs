/*
 * Keeps a button interactable only while the player can afford a given price. Start waits frame by
 * frame until Core.Player exists and is initialized, then subscribes to its changes. SetPrice
 * stores the price and evaluates it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Clicker
{
    public class PurchaseButtonDisabler : MonoBehaviour
    {
        private Price targetPrice;
        private Button btn;

        private void Awake()
        {
            btn = GetComponent<Button>();
        }

        private IEnumerator Start()
        {
            while (Core.Player == null || !Core.Player.Initialized)
                yield return null;
            Core.Player.OnChanged += onPlayerChanged;
        }

        private void onPlayerChanged()
        {
            if (!Core.Player.Initialized) return;
            // With no price set yet, the button is left as it is.
            if (targetPrice == null) return;

            btn.interactable = Core.Player.EnoughMoney(targetPrice);
        }

        public void SetPrice(Price price)
        {
            targetPrice = price;
            onPlayerChanged();
        }
    }
}
