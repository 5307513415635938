using System.IO;
using System.Linq;
using Newtonsoft.Json;
using StandInPlayer;
using Xunit;

namespace Clicker.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstOnlineStartReachesTheGameWithTheDefaultPlayerAndConsentPopup()
        {
            var session = Game.Start(frames: 0);
            session.Frames(3);
            Assert.True(Core.UI.loader.Active);
            session.Frames(60);

            Assert.Equal(UIState.Game, Core.UI.state);
            Assert.False(Core.UI.loader.Active);
            Assert.True(Core.Connected);
            Assert.True(Core.UI.gdpr.Active);
            Assert.Equal(1, Core.Player.PlanetsSave.currentPlanetId);
            Assert.Equal(new[] { 1 }, Core.Player.PlanetsSave.CurrentPlanet.epochs);
            Assert.Equal("0", Core.Player.MoneySoft.ToString());
            Assert.Contains("okBtn [button]", session.Run("show UICore/gdpr"));
        }

        [Fact]
        public void OfflineStartReachesTheGame()
        {
            Game.Start(offline: true);

            Assert.Equal(UIState.Game, Core.UI.state);
            Assert.False(Core.Connected);
            Assert.NotNull(GameManager.gameView);
        }

        [Fact]
        public void SecondStartRestoresTheLocalSave()
        {
            var path = Game.NewDataPath();
            var session = Game.Start(path, offline: true);
            Core.Player.AddMoney(MoneyType.Soft, 1234);
            GameManager.gameController.AddCreatureRandomPosition(2);
            Core.Player.PlanetsSave.AddPlanet(2);
            session.Frames(2);
            var saved = JsonConvert.SerializeObject(Core.Player.PlanetsSave.planets.Select(p => new { p.planetId, p.creatures, p.collection, p.epochs }));
            var money = Core.Player.MoneySoft;

            Game.Start(path, offline: true, frames: 10);

            Assert.Equal(money, Core.Player.MoneySoft);
            Assert.Equal(saved, JsonConvert.SerializeObject(Core.Player.PlanetsSave.planets.Select(p => new { p.planetId, p.creatures, p.collection, p.epochs })));
            Assert.Single(GameManager.gameView.creatureViews);
        }

        [Fact]
        public void CloudCopyReplacesLocalProgressOnlyWhenItsVersionIsHigher()
        {
            var path = Game.NewDataPath();
            var session = Game.Start(path);
            Core.Player.AddMoney(MoneyType.Soft, 777);
            session.Frames(330);
            Assert.Contains("777", File.ReadAllText(Path.Combine(path, "playfab-cloud.json")));

            Core.Player.AddMoney(MoneyType.Soft, 1);
            session.Frames(2);
            Game.Start(path);
            Assert.Equal("778", Core.Player.MoneySoft.ToString());

            File.Delete(Path.Combine(path, "save"));
            Game.Start(path);
            Assert.Equal("777", Core.Player.MoneySoft.ToString());
        }

        [Fact]
        public void TitleDataSetsThePeriodicAdsPeriodAndTheBanner()
        {
            Game.Start();

            Assert.Equal(3, Scenes.Get<int>(Core.PeriodicAds, "period"));
            Assert.Equal(4, Scenes.Get<int>(Core.Banner, "startMonster"));
            Assert.Equal(new[] { 1, 2 }, Scenes.Get<System.Collections.Generic.List<int>>(Core.Banner, "planets"));
        }
    }
}
