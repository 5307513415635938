using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Clicker.Tests
{
    public class MapTests
    {
        [Fact]
        public void PlanetBoughtWithCoinsBecomesCurrentAndKeepsItsOwnSave()
        {
            var session = Game.Play();
            for (int id = 1; id <= 6; id++) Game.Creature(id, id - 3, -3);
            ((RectTransform)Core.UI.map.transform).sizeDelta = new Vector2(800, 600);
            var content = (RectTransform)Core.UI.map.transform.Find("content");
            content.sizeDelta = new Vector2(400, 200);
            session.Run("click UICore/game/mapBtn");
            Assert.Equal(UIState.Map, Core.UI.state);
            Assert.Equal((2f, 400f, 300f), (content.localScale.x, content.sizeDelta.x, content.sizeDelta.y));
            Assert.Contains("priceField \"100K\"", session.Run("show UICore/map/planetItems#2"));

            session.Run("click UICore/map/planetItems#2/btn");
            Assert.Equal(UIState.BankSoft, Core.UI.state);
            Core.Player.AddMoney(MoneyType.Soft, 100000);
            session.Run("click UICore/game/mapBtn");
            session.Run("click UICore/map/planetItems#2/btn");
            Assert.True(Core.Player.PlanetsSave.HasPlanet(2));
            Assert.True(Core.Player.MoneySoft < 100);

            session.Run("click UICore/map/planetItems#2/btn");
            session.Frames(2);
            Assert.Equal(UIState.Game, Core.UI.state);
            Assert.Equal(2, Core.Player.PlanetsSave.currentPlanetId);
            Assert.Empty(GameManager.gameView.creatureViews);
            Assert.Equal(6, Core.Player.PlanetsSave.GetPlanet(1).creatures.Count);
            Game.Creature(1, 0, 0);

            session.Run("click UICore/game/mapBtn");
            session.Run("click UICore/map/planetItems#1/btn");
            session.Frames(2);
            Assert.Equal(6, GameManager.gameView.creatureViews.Count);
            Assert.Equal(new[] { 1 }, Core.Player.PlanetsSave.GetPlanet(2).creatures);
        }

        [Fact]
        public void PlanetsTutorialPointsAtTheMapOnceTheCollectionIsLarge()
        {
            var session = Game.Play();
            session.Frames(1);
            var attention = Core.UI.game.transform.Find("planetsTutorial/mapButtonAttantion").gameObject;
            Assert.False(attention.activeSelf);

            Core.Player.PlanetsSave.collection.AddRange(Enumerable.Range(1, 25));
            session.Frames(1);
            Assert.True(attention.activeSelf);
            Assert.NotNull(Core.UI.game.transform.Find("planetsTutorial/mapButtonCanvas").GetComponent<UnityEngine.Canvas>());
        }

        [Fact]
        public void MissionRunsOnItsTimerAnAdCutsItAndItsRewardsArePaid()
        {
            var session = Game.Play(offline: false);
            for (int id = 1; id <= 6; id++) Game.Creature(id, id - 3, -3);
            session.Frames(1);
            Assert.True(Core.UI.game.transform.Find("missionTutorial/tutorialOverlay").gameObject.activeSelf);

            session.Run("click UICore/game/mapBtn");
            session.Run("click UICore/map/missionsBtn");
            session.Run("click UICore/missionEmpty/chooseBtn");
            Assert.Equal(new[] { true, false, false }, StandInPlayer.Scenes.Get<MissionListItem[]>(Core.UI.missionsList, "items").Select(i => i.gameObject.activeSelf));
            session.Run("click UICore/missionsList/items#1/startBtn");
            Assert.True(Core.UI.missionActive.Active);
            Assert.True(Core.Player.Missions.IsInProgress());
            session.Frames(100);
            Assert.StartsWith("00h 04m 5", StandInPlayer.Session.Find("UICore/missionActive/timeObject/timeField").GetComponent<Text>().text);

            session.Run("click UICore/missionActive/adsBtn");
            session.Frames(5);
            Assert.False(Core.Player.Missions.IsInProgress());
            var speed = GameManager.gameController.MoneySoftSpeed;
            var soft = Core.Player.MoneySoft;
            var gems = Core.Player.MoneyHard;
            session.Run("click UICore/missionActive/collectBtn");
            Assert.Equal("1/2", StandInPlayer.Session.Find("UICore/missionRewards/progressField").GetComponent<Text>().text);
            Assert.Equal(soft + speed * 600, Core.Player.MoneySoft);
            Assert.Equal(gems + 10, Core.Player.MoneyHard);
            Assert.False(Core.Player.Missions.IsTutorial());
            session.Run("click UICore/missionRewards/collectBtn");
            session.Run("click UICore/missionRewards/collectBtn");
            session.Run("click UICore/missionRewards/collectBtn");
            Assert.True(Core.UI.missionEmpty.Active);
        }
    }
}
