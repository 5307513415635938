using System.Linq;
using Xunit;

namespace Clicker.Tests
{
    public class EpochTests
    {
        [Fact]
        public void EpochListSwitchesTheShownEpochAndAlertsOnFullOnes()
        {
            var session = Game.Play();
            Core.Player.PlanetsSave.CurrentPlanet.AddEpoch(2);
            var first = Game.Creature(3, 0, 0);
            for (int i = 0; i < 16; i++) Game.Creature(7, 1, 1);
            session.Frames(2);
            var item = Core.UI.game.epochsList.GetItem(2);
            Assert.True(item.alertImage.gameObject.activeSelf);

            session.Run("click " + Game.Spec(item.btn));

            Assert.Equal(2, GameManager.gameView.selectedEpochId);
            Assert.False(first.gameObject.activeSelf);
            Assert.All(GameManager.gameView.creatureViews.Where(c => c.creatureController.creatureId == 7), c => Assert.True(c.gameObject.activeSelf));
            Assert.Equal("EpochSprites/2", StandInPlayer.Session.Find("EpochsView/epochBackground").GetComponent<UnityEngine.SpriteRenderer>().sprite.name);
            Assert.Equal("epoch_music_2", StandInPlayer.Session.Find("EpochsView/epochsMusic/source").GetComponent<UnityEngine.AudioSource>().played.Last());
            Assert.False(item.btn.interactable);
        }

        [Fact]
        public void BoughtCreatureArrivesBoxedAndATapOpensIt()
        {
            var session = Game.Play();
            GameManager.gameController.AddCreatureRandomPosition(2);
            var boxed = GameManager.gameView.creatureViews.Last();
            boxed.t.position = new UnityEngine.Vector3(0, -2, 0);
            Assert.True(boxed.inBox);

            session.Run("tap " + Game.Spec(boxed));

            Assert.False(boxed.inBox);
            Assert.Equal(Core.GameData.Creatures.Get(2).CreatureSprite, boxed.GetComponent<UnityEngine.SpriteRenderer>().sprite);
        }

        [Fact]
        public void CollectionShowsFoundAndUnknownCreaturesWithTheCount()
        {
            var session = Game.Play();
            Game.Creature(1, 0, 0);
            Game.Creature(2, 1, 0);

            session.Run("click UICore/moneyButtons/collectionBtn");

            Assert.Contains("progressField \"Collection 2/35\"", session.Run("show UICore/collection"));
            var rows = Core.UI.collection.GetComponentsInChildren<CollectionListItem>().Where(r => r.gameObject.activeSelf).ToList();
            var icons = rows.SelectMany(r => StandInPlayer.Scenes.Get<CollectionSingleItem[]>(r, "innerItems"))
                .Where(i => i.btn.gameObject.activeSelf && i.iconImage.gameObject.activeSelf).Select(i => i.iconImage).ToList();
            Assert.Equal(2, icons.Count(i => i.overrideSprite == null));
            Assert.Equal(33, icons.Count(i => i.overrideSprite == Core.GameSettings.Icons.QuestionMark));
            Assert.Contains(rows, r => r.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == "Caves"));
        }
    }
}
