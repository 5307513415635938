// The stand-in player's scenes: what Unity would load from the saved scenes "First", "Preload",
// "Game" and "ResetScene". Each builds the objects the scripts expect, lets the engine stand-in
// restore their serialized fields with blank objects, and sets only the values the code reads.
using System.Linq;
using System.Reflection;
using Clicker;
using Mediation;
using UnityEngine;
using UnityEngine.UI;

namespace StandInPlayer
{
    public static class Scenes
    {
        private static readonly string[] StoreProducts = { "gems_small", "gems_big", "no_ads" };

        public static void Register()
        {
            SceneLoader.onBlank = AddEngineParts;
            Engine.Scenes["First"] = () => new GameObject("Core").AddComponent<Core>();
            Engine.Scenes["Preload"] = BuildPreload;
            Engine.Scenes["Game"] = BuildGame;
            Engine.Scenes["ResetScene"] = () => new GameObject("ResetProcess").AddComponent<ResetProcess>();
        }

        private static FieldInfo Field(object target, string field)
        {
            FieldInfo f = null;
            for (var type = target.GetType(); f == null && type != null; type = type.BaseType)
                f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            return f;
        }

        /// <summary>Sets a serialized field, as the saved scene holds its value.</summary>
        public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

        public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

        /// <summary>The engine components the scripts fetch with GetComponent, and array sizes.</summary>
        private static void AddEngineParts(Component c)
        {
            var go = c.gameObject;
            if (c is EntityView)
            {
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<Animation>();
                go.AddComponent<PolygonCollider2D>();
            }
            if (c is ChestButton || c is StarterPackButton || c is AppStoreButton || c is CloseButton || c is SocialButton || c is PurchaseButtonDisabler)
                go.AddComponent<Button>();
            if (c is TranslateByKey) go.AddComponent<Text>();
            if (c is FixCanvasSorting) go.AddComponent<Canvas>();
            if (c is UIUpgrades) Set(c, "items", new UpgradeItem[4]);
            if (c is UIMap) Set(c, "planetItems", new PlanetBtn[3]);
            if (c is UIMissionsList) Set(c, "items", new MissionListItem[3]);
            if (c is UIRateUs)
            {
                Set(c, "stars", new Image[5]);
                Set(c, "starsBtn", new Button[5]);
            }
        }

        private static T Add<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            var c = go.AddComponent<T>();
            AddEngineParts(c);
            SceneLoader.Restore(c);
            return c;
        }

        private static void BuildPreload()
        {
            var root = new GameObject("UICore");
            root.AddComponent<Canvas>();
            var ui = root.AddComponent<UICore>();
            SceneLoader.Restore(ui);

            foreach (var screen in root.GetComponentsInChildren<UIBase>(true))
            {
                screen.gameObject.SetActive(false);
                screen.HideWithBackButton = !(screen is UILoader || screen is UIGame || screen is UIMoneyButtons || screen is UIBank);
            }

            // Settings opens over the collection, and reset over the settings.
            ui.settings.transform.SetAsLastSibling();
            ui.reset.transform.SetAsLastSibling();

            var upgradeTypes = new[] { UpgradeType.BubbleCreature, UpgradeType.BubbleTime, UpgradeType.MergeBonus, UpgradeType.MoneyBox };
            var upgradeItems = Get<UpgradeItem[]>(ui.upgrades, "items");
            for (int i = 0; i < upgradeItems.Length; i++) Set(upgradeItems[i], "upgradeType", upgradeTypes[i]);
            var planets = Get<PlanetBtn[]>(ui.map, "planetItems");
            for (int i = 0; i < planets.Length; i++) planets[i].planetId = i + 1;
            var missions = Get<MissionListItem[]>(ui.missionsList, "items");
            for (int i = 0; i < missions.Length; i++) Set(missions[i], "missionId", i + 1);

            // Entries sit inside the objects the screens hide, so hiding a container hides them too.
            foreach (var (screen, entry, container) in new (Component, string, string)[] { (ui.bank, "vipBtn", "vipObject"),
                         (ui.settings, "restorePurchases", "restorePurchasesContainer"), (ui.settings, "idField", "idContainer"),
                         (ui.game, "creaturesBonusTimerField", "creaturesBonusObject"), (ui.game, "bubbleBonusTimerField", "bubbleBonusObject"),
                         (ui.moneyButtons, "incomeBonusTimerField", "incomeBonusObject"), (ui.map, "missionsTimer", "missionTimerObject"),
                         (ui.missionActive, "timeField", "timeObject") })
                Get<Component>(screen, entry).transform.SetParent(Get<GameObject>(screen, container).transform, false);

            foreach (var id in StoreProducts) Set(Add<AppStoreButton>(ui.bank, id), "productId", id);
            ui.bank.transform.Find("no_ads").SetParent(Get<GameObject>(ui.bank, "noAdsObject").transform, false);
            Set(Add<AppStoreButton>(ui.vip, "vip"), "productId", "vip");
            Set(Add<AppStoreButton>(ui.starterPackPopup, "starter_pack"), "productId", "starter_pack");

            foreach (UIBase popup in new UIBase[] { ui.creatures, ui.upgrades, ui.collection, ui.settings, ui.vip, ui.vipDailyReward,
                         ui.starterPackPopup, ui.coinsBooster, ui.missionsList, ui.missionEmpty, ui.missionActive, ui.notEnoughHardMoney, ui.adsEvolve })
                Add<CloseButton>(popup, "closeBtn");
            Get<Button>(ui.adsEvolve, "evolveBtn").gameObject.AddComponent<CloseButton>();

            Set(Add<TranslateByKey>(ui.settings, "title"), "key", "settings_title");
            Set(Add<TranslateByKey>(ui.collection, "title"), "key", "collection_title");
            var socialRu = Add<SocialButton>(ui.settings, "socialRu");
            Set(socialRu, "link", "https://social.example/ru");
            Set(socialRu, "hardMoneyBonus", 5);
            Get<System.Collections.Generic.List<Localization.PseudoLanguage>>(socialRu, "langs").Add(Localization.PseudoLanguage.Russian);
            var socialEn = Add<SocialButton>(ui.settings, "socialEn");
            Set(socialEn, "link", "https://social.example/en");
            Set(socialEn, "hardMoneyBonus", 5);
            Get<System.Collections.Generic.List<Localization.PseudoLanguage>>(socialEn, "langs").AddRange(
                System.Enum.GetValues(typeof(Localization.PseudoLanguage)).Cast<Localization.PseudoLanguage>().Where(l => l != Localization.PseudoLanguage.Russian));

            Add<MissionTutorial>(ui.game, "missionTutorial");
            Add<PlanetsTutorial>(ui.game, "planetsTutorial");
            Add<ClickBpnusUI>(ui, "clickBonus");
            Add<FixCanvasSorting>(ui.tutorial, "sorting");
            Add<FitParent>(ui.map, "content");
            Add<FontReplacer>(ui, "fontReplacer");
            Get<RectTransform>(ui.tutorial, "hand").gameObject.SetActive(false);
            Get<RectTransform>(ui.tutorial, "creature").gameObject.SetActive(false);

            new GameObject("AdsMediationManager").AddComponent<AdsMediationManager>();
            new GameObject("AppsFlyerManager").AddComponent<AppsFlyerManager>();
        }

        private static void BuildGame()
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);

            var view = new GameObject("EpochsView").AddComponent<EpochsView>();
            SceneLoader.Restore(view);
            var music = Get<EpochsMusic>(view, "epochsMusic");
            Set(music, "epochsMusic", Core.GameData.Epochs.epochs
                .Select(e => new EpochMusicContainer { epochId = e.id, clip = new AudioClip { name = "epoch_music_" + e.id } }).ToList());
            Get<SpriteRenderer>(view, "epochBackground").gameObject.AddComponent<SpriteResizer>();

            new GameObject("GameManager").AddComponent<GameManager>();
        }
    }
}
