using System.Linq;
using Xunit;

namespace Clicker.Tests
{
    public class MergeTests
    {
        private static int[] ids() => GameManager.gameView.creatureViews.Select(c => c.creatureController.creatureId).OrderBy(i => i).ToArray();

        [Fact]
        public void EqualCreaturesMergeIntoTheNextOneAndPayTheMergeBonus()
        {
            var session = Game.Play();
            Game.Creature(2, 2, 2);
            Core.Player.PlanetsSave.Upgrade(UpgradeType.MergeBonus);
            Core.Player.PlanetsSave.CurrentPlanet.mergeProgress = 9;
            var a = Game.Creature(1, -1, 0);
            var b = Game.Creature(1, 0.5f, 0);
            var gems = Core.Player.MoneyHard;

            session.Run($"drag {Game.Spec(a)} {Game.Spec(b)}");
            session.Frames(40);

            Assert.Equal(new[] { 2, 2 }, ids());
            Assert.Equal(0, Core.Player.PlanetsSave.CurrentPlanet.mergeProgress);
            Assert.Equal(gems + 1, Core.Player.MoneyHard);
        }

        [Fact]
        public void LastCreatureOfAnEpochMergesIntoTheNextEpochWithItsPopups()
        {
            var session = Game.Play();
            var a = Game.Creature(6, -1, 0);
            var b = Game.Creature(6, 0.5f, 0);

            session.Run($"drag {Game.Spec(a)} {Game.Spec(b)}");
            session.Frames(40);

            Assert.Equal(new[] { 7 }, ids());
            Assert.Contains(2, Core.Player.PlanetsSave.CurrentPlanet.epochs);
            Assert.True(Core.UI.newCreature.Active);
            var gems = Core.Player.MoneyHard;
            session.Run("click UICore/newCreature/okBtn");
            session.Frames(40);
            Assert.Equal(gems + 1, Core.Player.MoneyHard);
            Assert.True(Core.UI.newEpoch.Active);
            Assert.Equal(2, GameManager.gameView.selectedEpochId);
            session.Run("click UICore/newEpoch/okBtn");
            session.Frames(40);
            Assert.True(Core.UI.rateus.Active);
        }

        [Fact]
        public void TwoNextEpochsAskForAChoice()
        {
            var session = Game.Play();
            Core.Player.PlanetsSave.CurrentPlanet.AddEpoch(2);
            GameManager.gameView.SelectEpoch(2);
            var a = Game.Creature(15, -1, 0);
            var b = Game.Creature(15, 0.5f, 0);

            session.Run($"drag {Game.Spec(a)} {Game.Spec(b)}");
            Assert.True(Core.UI.nextEpochSelection.Active);
            Assert.Equal("not interactable: UICore/nextEpochSelection/okBtn", session.Run("click UICore/nextEpochSelection/okBtn"));
            session.Run("click UICore/nextEpochSelection/secondBtn");
            session.Run("click UICore/nextEpochSelection/okBtn");
            session.Frames(40);

            Assert.Equal(new[] { 25 }, ids());
            Assert.Contains(4, Core.Player.PlanetsSave.CurrentPlanet.epochs);
            Assert.DoesNotContain(3, Core.Player.PlanetsSave.CurrentPlanet.epochs);
        }

        [Fact]
        public void MergeIntoAFullEpochShowsNoSpace()
        {
            var session = Game.Play();
            for (int i = 0; i < 16; i++) Game.Creature(8, 2, 2);
            var a = Game.Creature(6, -1, 0);
            var b = Game.Creature(6, 0.5f, 0);

            session.Run($"drag {Game.Spec(a)} {Game.Spec(b)}");
            session.Frames(10);

            Assert.True(Core.UI.noSpace.Active);
            Assert.Equal(2, ids().Count(i => i == 6));
            session.Run("click UICore/noSpace/okBtn");
            session.Frames(10);
            Assert.Equal(2, GameManager.gameView.selectedEpochId);
            Assert.False(Core.UI.noSpace.Active);
        }

        [Fact]
        public void EpochChainsFollowTheTree()
        {
            Game.Start(offline: true, frames: 10);

            Assert.Equal(new[] { 1, 2, 4, 6 }, Core.GameData.Epochs.GetEpochsList(4));
            Assert.Equal(new[] { 1, 2, 3, 5 }, Core.GameData.Epochs.GetEpochsList(5));
            Assert.True(Core.GameData.Epochs.GetNextCreature(6, out int next) && next == 7);
            Assert.False(Core.GameData.Epochs.GetNextCreature(35, out next));
            Assert.True(Core.GameData.Creatures.Get(34).IsFinalForm && !Core.GameData.Creatures.Get(24).IsFinalForm);

            var finalBeforeTheLastLevel = Newtonsoft.Json.JsonConvert.DeserializeObject<EpochsData>(
                "{'epochs':[{'id':1,'epochLevel':1,'creatures':[1]},{'id':2,'epochLevel':1,'creatures':[2],'nextEpochs':[3]},{'id':3,'epochLevel':2,'creatures':[3]}]}");
            finalBeforeTheLastLevel.Init();
            Assert.Equal(2, finalBeforeTheLastLevel.GetById(3).PrevEpochId);
        }
    
        [Fact]
        public void AfterFiveMergesAnAdOffersToEvolveTheNewCreature()
        {
            var session = Game.Play();
            for (int id = 1; id <= 6; id++) Game.Creature(id, id - 3, -3);
            for (int i = 0; i < 5; i++) GameManager.gameController.AddCreature(2, new UnityEngine.Vector3(0, 0, 0), false, true);
            Assert.False(Core.UI.adsEvolve.Active);

            GameManager.gameController.AddCreature(2, new UnityEngine.Vector3(0, 0, 0), false, true);
            Assert.True(Core.UI.adsEvolve.Active);
            session.Run("click UICore/adsEvolve/evolveBtn");
            session.Frames(5);
            Assert.False(Core.UI.adsEvolve.Active);

            Assert.Equal(6, ids().Count(i => i == 2));
            Assert.Equal(2, ids().Count(i => i == 3));
        }
    }
}
