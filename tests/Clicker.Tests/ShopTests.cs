using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace Clicker.Tests
{
    public class ShopTests
    {
        private static CreaturesBankItem item(int creatureId) =>
            Core.UI.creatures.GetComponentsInChildren<CreaturesBankItem>().First(i => i.creatureData.id == creatureId);

        private static Button button(CreaturesBankItem item, string field) => StandInPlayer.Scenes.Get<Button>(item, field);

        [Fact]
        public void BuyingACreatureSpendsItsRisingPriceAndBringsItBoxed()
        {
            var session = Game.Play();
            for (int id = 1; id <= 3; id++) Game.Creature(id, id - 2, -3);
            Core.Player.AddMoney(MoneyType.Soft, 1000);

            session.Run("click UICore/game/creaturesBtn");

            Assert.True(Core.UI.creatures.Active);
            Assert.Equal(new[] { 1 }, Core.UI.creatures.GetComponentsInChildren<CreaturesBankItem>().Select(i => i.creatureData.id));
            var first = Core.Player.PlanetsSave.CurrentPlanet.GetCreatureSoftPriceWithMultiplayer(1).priceValue;
            Assert.Equal("25", first.ToString());
            for (int i = 0; i < 5; i++) session.Run("click " + Game.Spec(button(item(1), "softBtn")));

            Assert.Equal(5, Core.Player.PlanetsSave.CurrentPlanet.GetCreaturePurchasesSoft(1));
            Assert.Equal("833", Core.Player.MoneySoft.ToString());
            Assert.Equal("50", Core.Player.PlanetsSave.CurrentPlanet.GetCreatureSoftPriceWithMultiplayer(1).priceValue.ToString());
            Assert.Equal(5, GameManager.gameView.creatureViews.Count(c => c.inBox));
        }

        [Fact]
        public void ShopSendsToTheBankOrTheGemsPopupOrShowsNoSpace()
        {
            var session = Game.Play();
            for (int id = 1; id <= 3; id++) Game.Creature(id, id - 2, -3);
            session.Run("click UICore/game/creaturesBtn");
            Assert.False(StandInPlayer.Scenes.Get<PurchaseButtonDisabler>(item(1), "buttonDisabler").GetComponent<Button>().interactable);

            session.Run("click " + Game.Spec(button(item(1), "hardBtn")));
            Assert.True(Core.UI.notEnoughHardMoney.Active);
            session.Run("click UICore/notEnoughHardMoney/closeBtn");

            session.Run("click " + Game.Spec(button(item(1), "softBtn")));
            Assert.Equal(UIState.BankSoft, Core.UI.state);
            session.Run("click UICore/bank/btnClose");

            Core.Player.AddMoney(MoneyType.Hard, 100);
            for (int i = 0; i < 16; i++) Game.Creature(1, 0, 0);
            session.Run("click UICore/game/creaturesBtn");
            session.Run("click " + Game.Spec(button(item(1), "hardBtn")));
            Assert.True(Core.UI.noSpace.Active);
            Assert.Equal("100", Core.Player.MoneyHard.ToString());
        }

        [Fact]
        public void DiscountBoosterCutsAQuarterOffAndAdsGiveALimitedCreature()
        {
            var session = Game.Play();
            for (int id = 1; id <= 6; id++) Game.Creature(id, id - 3, -3);
            var planet = Core.Player.PlanetsSave.CurrentPlanet;
            Assert.Equal(new[] { 1, 2, 3 }, planet.GetAvailableForPurchaseCreatures());
            Assert.Equal("5", planet.GetCreatureHardPriceWithMultiplayer(1).priceValue.ToString());

            Core.Boosters.AddBoosterTime(BoosterType.CreaturesDiscount, 600);
            session.Frames(31);
            Assert.Equal("18", planet.GetCreatureSoftPriceWithMultiplayer(1).priceValue.ToString());
            Assert.Equal("3", planet.GetCreatureHardPriceWithMultiplayer(1).priceValue.ToString());

            session.Run("click UICore/game/creaturesBtn");
            var ads = button(item(3), "adsBtn");
            for (int i = 0; i < 3; i++)
            {
                session.Run("click " + Game.Spec(ads));
                session.Frames(5);
            }
            Assert.Equal(3, GameManager.gameView.creatureViews.Count(c => c.inBox && c.creatureController.creatureId == 3));
            Assert.False(ads.gameObject.activeSelf);
        }
    }
}
