using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Clicker.Tests
{
    public class PlayTests
    {
        [Fact]
        public void TappedBubbleOpensIntoTheUpgradesCreature()
        {
            var session = Game.Play();
            Core.Player.PlanetsSave.Upgrade(UpgradeType.BubbleCreature);
            session.Frames(40);
            var bubble = GameManager.gameView.bubbleViews[0];
            int creatures = GameManager.gameView.creatureViews.Count;

            session.Run("tap " + Game.Spec(bubble));

            Assert.DoesNotContain(bubble, GameManager.gameView.bubbleViews);
            Assert.Equal(creatures + 1, GameManager.gameView.creatureViews.Count);
            Assert.Equal(2, GameManager.gameView.creatureViews.Last().creatureController.creatureId);
        }

        [Fact]
        public void FirstRunTutorialGoesFromBubblesToMerge()
        {
            var session = Game.Start(offline: true, frames: 90);
            session.Run("click UICore/gdpr/okBtn");
            session.Frames(40);
            Assert.Equal(2, GameManager.tutorialState);
            Assert.True(Core.UI.tutorial.transform.Find("hand").gameObject.activeSelf);

            session.Run("tap bubblePrefab");
            session.Frames(40);
            Assert.Equal(4, GameManager.tutorialState);
            GameManager.gameView.creatureViews[0].t.position = new Vector3(-2, -3, 0);
            session.Run("tap bubblePrefab");
            session.Frames(40);
            Assert.Equal(5, GameManager.tutorialState);
            Assert.True(Core.UI.tutorial.transform.Find("creature").gameObject.activeSelf);

            session.Run("drag creaturePrefab#1 creaturePrefab#2");
            session.Frames(30);
            Assert.True(GameManager.tutorialState > 7);
            Assert.False(Core.UI.tutorial.transform.Find("hand").gameObject.activeSelf);
            Assert.Equal(new[] { 2 }, Core.Player.PlanetsSave.CurrentPlanet.creatures);
        }

        [Fact]
        public void BubblesSpawnByTheirPeriodWhileTheEpochHasRoom()
        {
            var session = Game.Play();
            var epoch = GameManager.gameController.epochsList[0];
            int bubbles = epoch.bubblesNumber;
            PlayerPrefs.SetString("timeOfLastBubbleSpawn", ((DateTime.Now.Ticks - 25 * TimeSpan.TicksPerSecond) / 10000).ToString());
            session.Frames(1);
            Assert.Equal(bubbles + 2, epoch.bubblesNumber);
            Assert.Equal(10f, GameManager.bubbleSpawnPeriod);

            Core.Boosters.AddBoosterTime(BoosterType.BubbleTime, 600);
            PlayerPrefs.SetString("timeOfLastBubbleSpawn", ((DateTime.Now.Ticks - 1000 * TimeSpan.TicksPerSecond) / 10000).ToString());
            session.Frames(1);
            Assert.Equal(5f, GameManager.bubbleSpawnPeriod);
            Assert.Equal(16, GameManager.gameView.bubbleViews.Count + epoch.creatures.Count);
            Assert.False(epoch.SpawnBubble());
        }

        [Fact]
        public void TappedCreaturePaysItsIncomeAndCreaturesEarnEverySecond()
        {
            var session = Game.Play();
            var creature = Game.Creature(5, 0, 0);
            var before = Core.Player.MoneySoft;

            session.Run("tap " + Game.Spec(creature));

            var paid = (int)(Core.Player.MoneySoft - before);
            Assert.Contains(paid, new[] { 33, 66, 99 });
            Assert.Contains(StandInPlayer.Session.Find("clickBonus").GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text.StartsWith("+"));

            Core.Boosters.AddBoosterTime(BoosterType.Income, 600);
            session.Frames(31);
            Assert.Equal("66", GameManager.gameController.MoneySoftSpeed.ToString());
            before = Core.Player.MoneySoft;
            session.Frames(30);
            Assert.True(Core.Player.MoneySoft - before >= 66);
        }
    }
}
