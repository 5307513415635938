using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Clicker.Tests
{
    public class SettingsTests
    {
        private static AudioSource uiSound() => Core.Audio.GetComponents<AudioSource>()[1];

        [Fact]
        public void SoundAndMusicTogglesAreKeptAcrossAStartAndSilenceTheGame()
        {
            var path = Game.NewDataPath();
            var session = Game.Play(path);
            session.Run("click UICore/moneyButtons/collectionBtn");
            session.Run("click UICore/collection/settingsBtn");
            session.Run("click UICore/settings/soundOn");
            session.Run("click UICore/settings/musicOn");
            Assert.False(Core.LocalSettings.Sound || Core.LocalSettings.Music);
            Assert.True(Session("EpochsView/epochsMusic/source").GetComponent<AudioSource>().mute);

            Game.Start(path);
            Assert.False(Core.LocalSettings.Sound || Core.LocalSettings.Music);
            Assert.True(Core.Audio.GetComponents<AudioSource>()[0].mute);
            int played = uiSound().played.Count;
            Core.Audio.PlayUI(AudioManager.UISoundType.Upgrade);
            Assert.Equal(played, uiSound().played.Count);
        }

        private static GameObject Session(string path) => StandInPlayer.Session.Find(path);

        [Fact]
        public void ResetWipesTheCloudAndLocalSavesAndRestarts()
        {
            var path = Game.NewDataPath();
            var session = Game.Play(path, offline: false);
            Core.Player.AddMoney(MoneyType.Soft, 500);
            session.Frames(301);
            Assert.Contains("MoneySoft", File.ReadAllText(Path.Combine(path, "playfab-cloud.json")));
            Core.UI.settings.Show();
            Assert.Contains("idField \"" + Core.Auth.PlayFabUserId + "\"", session.Run("show UICore/settings"));
            Assert.Null(Session("restorePurchases"));

            session.Run("click UICore/settings/resetBtn");
            session.Run("click UICore/reset/yesBtn");
            session.Frames(150);

            Assert.Equal("Game", SceneManagerName());
            Assert.Equal(UIState.Game, Core.UI.state);
            Assert.Equal("0", Core.Player.MoneySoft.ToString());
            Assert.DoesNotContain("MoneySoft", File.ReadAllText(Path.Combine(path, "playfab-cloud.json")));
            Assert.Empty(Core.Player.PlanetsSave.CurrentPlanet.creatures);
        }

        private static string SceneManagerName() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        [Theory]
        [InlineData("Russian", "Настройки", "socialRu")]
        [InlineData("Italian", "Settings", "socialEn")]
        [InlineData("German", "Einstellungen", "socialEn")]
        public void LanguageComesFromTheDeviceWithEnglishForTheRest(string language, string title, string social)
        {
            var session = Game.Start(language: language, frames: 90);
            session.Run("click UICore/gdpr/okBtn");
            session.Frames(20);
            session.Run("click UICore/moneyButtons/collectionBtn");
            session.Run("click UICore/collection/settingsBtn");
            session.Frames(1);

            Assert.Contains("title \"" + title + "\"", session.Run("show UICore/settings"));
            Assert.NotNull(Session("UICore/settings/" + social));
            Assert.Null(Session("UICore/settings/" + (social == "socialRu" ? "socialEn" : "socialRu")));
            var gems = Core.Player.MoneyHard;
            session.Run("click UICore/settings/" + social);
            session.Frames(40);
            Assert.Equal(gems + 5, Core.Player.MoneyHard);
        }

        [Fact]
        public void LocalizationTableSkipsItsHeaderKeepsShortRowsAndReplacesTagsLastFirst()
        {
            Game.Start(offline: true, frames: 10);
            var dir = Game.NewDataPath();
            File.WriteAllText(Path.Combine(dir, "table.txt"), "key\tru\ten\nkey\tзаголовок\nkey2\tА %tag\tGot %tag2 and %tag<newline>end\n");
            var root = Resources.Root;
            Resources.Root = dir;
            try { Core.Localizator.Load("table", () => { }); }
            finally { Resources.Root = root; }

            Core.Localizator.SetLanguage(Localization.PseudoLanguage.English);
            Assert.False(Core.Localizator.Has("ru"));
            Assert.Equal("key", Core.Localizator.Get("key"));
            Assert.Equal("Got 2 and 1\nend", Core.Localizator.Get("key2", "1", "2"));
            Core.Localizator.SetLanguage(Localization.PseudoLanguage.Russian);
            Assert.Equal("заголовок", Core.Localizator.Get("key"));
        }

        [Fact]
        public void SoundsFollowTheActionsAndEpochsChangeTheMusic()
        {
            var session = Game.Play();
            var creature = Game.Creature(1, 0, 0);
            session.Run("tap " + Game.Spec(creature));
            Assert.Equal("CreatureClick", uiSound().played.Last());
            Assert.Equal("LobbyClips", Core.Audio.GetComponents<AudioSource>()[0].clip.name);

            GameManager.gameView.SelectEpoch(2);
            Assert.Equal("epoch_music_2", Session("EpochsView/epochsMusic/source").GetComponent<AudioSource>().played.Last());
        }

        [Fact]
        public void BackClosesTheTopPopupLeavesTheMapThenAsksToQuit()
        {
            var session = Game.Play();
            for (int id = 1; id <= 6; id++) Game.Creature(id, id - 3, -3);
            session.Run("click UICore/moneyButtons/collectionBtn");
            session.Run("click UICore/collection/settingsBtn");

            session.Run("back");
            Assert.False(Core.UI.settings.Active);
            Assert.True(Core.UI.collection.Active);
            session.Run("click UICore/collection/closeBtn");
            Assert.False(Core.UI.collection.Active);

            session.Run("click UICore/game/mapBtn");
            session.Run("back");
            Assert.Equal(UIState.Game, Core.UI.state);

            session.Run("back");
            Assert.True(Core.UI.quit.Active);
            session.Run("click UICore/quit/yesBtn");
            Assert.True(session.Quit);
        }

        [Fact]
        public void FontReplacerSwapsAFontOnEveryTextAndCountsThem()
        {
            var session = Game.Play();
            var replacer = Object.FindObjectOfType<FontReplacer>();
            var texts = Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[];
            var to = new Font { name = "to" };
            StandInPlayer.Scenes.Set(replacer, "from", texts[0].font);
            StandInPlayer.Scenes.Set(replacer, "to", to);
            StandInPlayer.Scenes.Set(replacer, "replace", true);
            var log = new StringWriter();
            Debug.Output = log;
            StandInPlayer.Scenes.Set(replacer, "findAll", true);

            session.Frames(1);

            Assert.All(texts, t => Assert.Same(to, t.font));
            Assert.Contains("to: " + texts.Length, log.ToString());
        }
    }
}
