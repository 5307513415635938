using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Clicker.Tests
{
    public class ChestTests
    {
        [Fact]
        public void ChestOpensFreeOnceADayThenForAnAdAndPaysTheRoulettesReward()
        {
            var session = Game.Play();
            Core.UI.game.chestBtn.Go();
            session.Frames(1);
            Assert.True(Core.UI.game.chestBtn.gameObject.activeSelf);

            session.Run("click UICore/game/chestBtn");
            session.Run("click UICore/chestOpen/openBtn");
            Assert.True(Core.UI.chestReward.Active);
            session.Run("click UICore/chestReward/spinButton");
            session.Frames(30);
            Assert.Equal("not found: UICore/chestReward/okBtn", session.Run("click UICore/chestReward/okBtn"));
            session.Frames(70);
            var gems = Core.Player.MoneyHard;
            session.Run("click UICore/chestReward/okBtn");
            Assert.Equal(gems + 25, Core.Player.MoneyHard);
            Assert.False(Core.UI.chestReward.Active);

            Core.UI.chestOpen.Show();
            Assert.Null(StandInPlayer.Session.Find("UICore/chestOpen/openBtn"));
            session.Run("click UICore/chestOpen/openAdsBtn");
            session.Frames(5);
            Assert.True(Core.UI.chestReward.Active);
        }

        private class Item : IWeighted
        {
            public int weight;
            public int GetWeight() => weight;
            public int ReverseWeight { get; set; }
        }

        [Fact]
        public void WeightedChoiceFollowsTheWeightsAndTheReverseChoiceInvertsThem()
        {
            Game.Start(offline: true, frames: 1);
            var zero = new Item { weight = 0 };
            var light = new Item { weight = 1 };
            var heavy = new Item { weight = 9 };
            var items = new List<Item> { zero, light, heavy };

            var picks = Enumerable.Range(0, 1000).Select(_ => WeightedRandomization.Choose(items)).ToList();
            Assert.DoesNotContain(zero, picks);
            Assert.InRange(picks.Count(p => p == heavy), 850, 950);

            var reverse = Enumerable.Range(0, 1000).Select(_ => WeightedRandomization.ChooseReverse(new List<Item> { light, heavy })).ToList();
            Assert.Equal(new[] { 9, 1 }, new[] { light.ReverseWeight, heavy.ReverseWeight });
            Assert.InRange(reverse.Count(p => p == light), 850, 950);

            Assert.Null(WeightedRandomization.Choose(new List<Item> { zero }));
        }
    }
}
