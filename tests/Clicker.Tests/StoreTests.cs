using System.Linq;
using Mediation;
using UnityEngine.Purchasing;
using Xunit;

namespace Clicker.Tests
{
    public class StoreTests
    {
        /// <summary>A paid purchase, built by the test and handed to the game's store listener.</summary>
        private static void paid(string productId) =>
            Core.Store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("com.clicker." + productId, ProductType.Consumable), null, "test-receipt")));

        [Fact]
        public void StandInStoreDeclinesABuyAndGrantsNothing()
        {
            var session = Game.Play();
            Assert.True(Core.Store.IsInitialized);
            Assert.Equal("$4.99", Core.Store.GetPrice("com.clicker.gems_big"));
            session.Run("click UICore/moneyButtons/hardBtn");

            session.Run("click UICore/bank/gems_small");
            session.Frames(5);
            Assert.Equal("0", Core.Player.MoneyHard.ToString());
            Assert.False(Core.Store.VipActive);
            Core.Store.RestorePurchases();
            session.Frames(5);
            Assert.Equal("0", Core.Player.MoneyHard.ToString());
        }

        [Fact]
        public void PaidPurchasesGrantTheirRewardsAndHideTheirOffers()
        {
            var session = Game.Play(offline: false);
            paid("no_ads");
            Assert.Equal(1, Core.Player.NoAds);
            session.Run("click UICore/moneyButtons/hardBtn");
            Assert.Null(StandInPlayer.Session.Find("no_ads"));
            session.Run("click UICore/bank/btnClose");

            Core.UI.vip.Show();
            paid("vip");
            Assert.True(Core.Store.VipActive);
            Assert.False(Core.UI.vip.Active);
            session.Frames(10);
            Assert.Equal("160", Core.Player.MoneyHard.ToString());
            Assert.True(Core.UI.vipDailyReward.Active);
            session.Run("click UICore/moneyButtons/hardBtn");
            Assert.Null(StandInPlayer.Session.Find("vipBtn"));
            Core.UI.vipDailyReward.Check();
            Assert.Equal("160", Core.Player.MoneyHard.ToString());

            paid("gems_small");
            Assert.Equal("310", Core.Player.MoneyHard.ToString());
            Game.Creature(1, 0, 0);
            Assert.Equal("2", GameManager.gameController.MoneySoftSpeed.ToString());
        }

        [Fact]
        public void StarterPackComesAfterCreatureEightForADay()
        {
            var session = Game.Play(offline: false);
            Game.Creature(8, 0, 0);
            session.Frames(100);

            Assert.True(Core.UI.starterPackPopup.Active);
            Assert.StartsWith("23h 59m", StandInPlayer.Session.Find("UICore/game/starterPackButton/timerField").GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(Core.UI.game.vipButton.gameObject.activeSelf);

            paid("starter_pack");
            session.Frames(2);
            Assert.Equal(1, Core.Player.StarterPack);
            Assert.Equal(1, Core.Player.NoAds);
            Assert.False(Core.UI.starterPackPopup.Active);
            Assert.False(Core.UI.game.starterPackButton.gameObject.activeSelf);
        }

        [Fact]
        public void VipOfferShowsOnceADayAfterTheTutorial()
        {
            var session = Game.Play();
            Core.UI.vip.ShowAgressive();
            Assert.True(Core.UI.vip.Active);
            Assert.Contains("\"$6.99", session.Run("show UICore/vip/bottomTextField").Replace("The subscription at ", "\""));
            session.Run("click UICore/vip/closeBtn");
            Core.UI.vip.ShowAgressive();
            Assert.False(Core.UI.vip.Active);
        }

        [Fact]
        public void RewardedAdsRotateByTheConfigAndPayOnlyWhenFinished()
        {
            var session = Game.Play();
            int paidAds = 0;
            for (int i = 0; i < 4; i++)
            {
                Core.Ads.ShowRewarded(() => paidAds++, AdsPlacement.mission, "test");
                session.Frames(5);
            }
            Assert.Equal(4, paidAds);
            Assert.Equal(new[] { "unity", "facebook", "admob", "unity" },
                AppsFlyerSDK.AppsFlyer.Events.Select(e => e.Split('=')[1].TrimEnd('}')));

            UnityEngine.Advertisements.Advertisement.Result = UnityEngine.Advertisements.ShowResult.Skipped;
            Core.Ads.MediationSettingsRaw = "1,1,2,0,3,0";
            Core.Ads.ShowRewarded(() => paidAds++, AdsPlacement.mission, "test");
            session.Frames(5);
            Assert.Equal(4, paidAds);
            Assert.Contains("video_ads {placement=mission, result=canceled, object=test, network=unity}", AppMetrica.Instance.Events);
        }

        [Fact]
        public void EveryNthActionShowsAnInterstitialUnlessAdsAreOff()
        {
            var session = Game.Play(offline: false);
            for (int i = 0; i < 6; i++) Core.PeriodicAds.Trigger();
            session.Frames(5);
            Assert.Equal(2, AppsFlyerSDK.AppsFlyer.Events.Count);

            Core.Player.NoAds = 1;
            for (int i = 0; i < 6; i++) Core.PeriodicAds.Trigger();
            session.Frames(5);
            Assert.Equal(2, AppsFlyerSDK.AppsFlyer.Events.Count);
        }

        [Fact]
        public void BannerShowsOnAConfiguredPlanetOnceTheCreatureIsCollected()
        {
            var session = Game.Play(offline: false);
            var banner = StandInPlayer.Scenes.Get<GoogleMobileAds.Api.BannerView>(Core.Ads.GetComponent<AdmobManager>(), "bannerView");
            session.Frames(2);
            Assert.False(banner.Shown);

            Core.Player.PlanetsSave.collection.Add(4);
            session.Frames(2);
            Assert.True(banner.Shown);
            Core.UI.collection.Show();
            session.Frames(2);
            Assert.False(banner.Shown);
            Core.UI.collection.Hide();
            Core.Player.PlanetsSave.AddPlanet(3);
            Core.Player.PlanetsSave.SetCurrentPlanet(3);
            session.Frames(2);
            Assert.False(banner.Shown);
        }

        [Theory]
        [InlineData("1,1,2")]
        [InlineData("1,1,2,1,2,1")]
        [InlineData("1,0,2,0,3,0")]
        [InlineData("1,x,2,1,3,1")]
        public void BadMediationConfigIsRefusedAndTheLastGoodOneStays(string config)
        {
            Game.Play();
            Core.Ads.MediationSettingsRaw = "2,2,1,1,3,1";
            Core.Ads.MediationSettingsRaw = config;
            Assert.Equal(new[] { AdsMediationManager.AdSource.Admob, AdsMediationManager.AdSource.UnityAds, AdsMediationManager.AdSource.Facebook },
                StandInPlayer.Scenes.Get<System.Collections.Generic.List<AdsMediationManager.AdSource>>(Core.Ads, "sourcesOrder"));
        }
    
        [Fact]
        public void FacebookActivatesOnStartAndResumeAndEventsReachTheAnalytics()
        {
            var session = Game.Play();
            Assert.Equal(new[] { "Init", "ActivateApp" }, Facebook.Unity.FB.Calls);
            session.Run("pause");
            session.Run("resume");
            Assert.Equal(new[] { "Init", "ActivateApp", "ActivateApp" }, Facebook.Unity.FB.Calls);
            Assert.Contains("planet_unlock {planet=1}", AppMetrica.Instance.Events);
            Assert.Contains("test", UnityEngine.Analytics.Analytics.Sent);
        }
    }
}
