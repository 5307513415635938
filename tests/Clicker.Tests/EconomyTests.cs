using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace Clicker.Tests
{
    public class EconomyTests
    {
        [Fact]
        public void UpgradeStepRaisesItsLevelAndShortensTheBubblePeriod()
        {
            var session = Game.Play();
            Game.Creature(2, 0, -3);
            Core.Player.AddMoney(MoneyType.Soft, 250);
            session.Run("click UICore/game/upgradesBtn");
            var items = StandInPlayer.Scenes.Get<UpgradeItem[]>(Core.UI.upgrades, "items");
            Assert.Equal(new[] { false, true, false, false }, items.Select(i => i.gameObject.activeSelf));
            Assert.Equal("200", items[1].transform.Find("priceField").GetComponent<Text>().text);

            var money = Core.Player.MoneySoft;
            session.Run("click UICore/upgrades/items#2/buyBtn");
            Assert.Equal(money - 200, Core.Player.MoneySoft);
            Assert.Equal(1, Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.BubbleTime).upgradeIndex);
            UnityEngine.PlayerPrefs.SetString("timeOfLastBubbleSpawn", ((DateTime.Now.Ticks - 11 * TimeSpan.TicksPerSecond) / 10000).ToString());
            session.Frames(1);
            Assert.Equal(8f, GameManager.bubbleSpawnPeriod);
            Assert.Equal("2K", items[1].transform.Find("priceField").GetComponent<Text>().text);
            session.Run("click UICore/upgrades/items#2/buyBtn");
            Assert.Equal(UIState.BankSoft, Core.UI.state);
        }
    }
}
