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
    
        [Fact]
        public void BankSellsBoostersForGemsAndGivesGemsForAnAd()
        {
            var session = Game.Play();
            session.Run("click UICore/moneyButtons/hardBtn");
            Assert.Equal(UIState.BankHard, Core.UI.state);
            Assert.Contains("priceField \"$0.99\"", session.Run("show UICore/bank/gems_small"));
            Assert.Contains("valueField \"100\"", session.Run("show UICore/bank/gems_small"));
            Assert.True(StandInPlayer.Session.Find("UICore/bank/noAdsObject") != null);

            session.Run("click UICore/bank/incomeBoosterBtn/btn");
            Assert.True(Core.UI.notEnoughHardMoney.Active);
            session.Run("click UICore/notEnoughHardMoney/closeBtn");

            session.Run("click UICore/bank/hardAdsBtn");
            session.Frames(5);
            Assert.Equal("5", Core.Player.MoneyHard.ToString());
            Core.Player.AddMoney(MoneyType.Hard, 15);
            session.Run("click UICore/bank/bubbleBoosterBtn/btn");
            session.Frames(2);
            Assert.Equal("5", Core.Player.MoneyHard.ToString());
            Assert.True(Core.Boosters.IsBubbleActive);
            Assert.True(Core.Player.Timers.GetTimerById(Core.Player.Timers.bubbleBoosterTimerId).SecondsLeft > 14000);
        }

        [Fact]
        public void CoinsBoosterGivesX2ThenX4ForAds()
        {
            var session = Game.Play();
            for (int id = 1; id <= 6; id++) Game.Creature(id, id - 3, -3);
            Core.UI.game.coinsBoosterButton.ForceCheck();
            session.Run("click UICore/game/coinsBoosterButton/btn");
            Assert.True(Core.UI.coinsBooster.transform.Find("objectX2").gameObject.activeSelf);

            session.Run("click UICore/coinsBooster/buttonTake");
            session.Frames(35);
            Assert.True(Core.Boosters.IsIncomeActive && !Core.Boosters.IsIncome2Active);
            Assert.InRange(Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeBoosterTimerId).SecondsLeft, 14390, 14400);
            Assert.True(Core.UI.game.coinsBoosterButton.gameObject.activeSelf);

            session.Run("click UICore/game/coinsBoosterButton/btn");
            Assert.True(Core.UI.coinsBooster.transform.Find("objectX4").gameObject.activeSelf);
            session.Run("click UICore/coinsBooster/buttonTake");
            session.Frames(35);
            Assert.True(Core.Boosters.IsIncome2Active);
            Assert.False(Core.UI.game.coinsBoosterButton.gameObject.activeSelf);
        }

        [Fact]
        public void MoneyBoxPaysTheIncomeOfTheTimeAwayUpToItsCap()
        {
            var path = Game.NewDataPath();
            var session = Game.Play(path, offline: false);
            Core.Player.PlanetsSave.Upgrade(UpgradeType.MoneyBox);
            Game.Creature(3, 0, 0);
            Core.Player.Timers.lastActionTime = DateTime.UtcNow.AddHours(-2).Ticks;
            Core.Player.CallOnChanged();

            session = Game.Start(path);
            Assert.True(Core.UI.moneyBox.Active);
            Assert.Equal("21.6K", StandInPlayer.Session.Find("UICore/moneyBox/totalRewardField").GetComponent<Text>().text);
            var money = Core.Player.MoneySoft;
            session.Run("click UICore/moneyBox/takeX2Btn");
            session.Frames(3);
            Assert.InRange((int)(Core.Player.MoneySoft - money), 43200, 43230);
            Assert.False(Core.UI.moneyBox.Active);

            Core.Player.Timers.lastActionTime = DateTime.UtcNow.AddHours(-2).Ticks;
            Core.UI.moneyBox.Check();
            Assert.True(Core.UI.moneyBox.Active);
            Assert.True(StandInPlayer.Session.Find("UICore/moneyBox/takeX2Btn").GetComponent<Button>().interactable);
        }
    }
}
