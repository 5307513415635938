using System.Collections.Generic;
using Mediation;
using Swensen;
using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// Reports game events to the analytics SDK, one event per call.
    /// </summary>
    public class AnalyticsManager : MonoBehaviour
    {
        private void send(string name, Dictionary<string, object> parameters)
        {
            AppMetrica.Instance.ReportEvent(name, parameters);
        }

        public void SendHardEvent(GameCategory category, GameScreen screen, string itemId, int amount)
        {
            send("hard_currency", new Dictionary<string, object> { { "category", category.ToString() }, { "screen", screen.ToString() }, { "item", itemId }, { "amount", amount } });
        }

        public void SendSoftEvent(GameCategory category, GameScreen screen, string itemId, BigInt amount)
        {
            send("soft_currency", new Dictionary<string, object> { { "category", category.ToString() }, { "screen", screen.ToString() }, { "item", itemId }, { "amount", amount.ToString() } });
        }

        public void SendTutorialEvent(int step)
        {
            send("tutorial", new Dictionary<string, object> { { "step", step } });
        }

        public void SendMonsterEvent(MoneyType moneyType, BigInt price, string monster, string planet, int rank)
        {
            send("monster_purchase", new Dictionary<string, object> { { "money", moneyType.ToString() }, { "price", price.ToString() }, { "monster", monster }, { "planet", planet }, { "rank", rank } });
        }

        public void SendMonsterUnlockEvent(int monsterId, int planetId, int rank)
        {
            send("monster_unlock", new Dictionary<string, object> { { "monster", monsterId }, { "planet", planetId }, { "rank", rank } });
        }

        public void SendEpochUnlockEvent(int epochId, int planetId)
        {
            send("epoch_unlock", new Dictionary<string, object> { { "epoch", epochId }, { "planet", planetId } });
        }

        public void SendUpgradeEvent(UpgradeType upgradeType, int level, int planetId)
        {
            send("upgrade", new Dictionary<string, object> { { "upgrade", upgradeType.ToString() }, { "level", level }, { "planet", planetId } });
        }

        public void SendPlanetUnlockEvent(int planetId)
        {
            send("planet_unlock", new Dictionary<string, object> { { "planet", planetId } });
        }

        public void SendBoosterEvent(BoosterType boosterType)
        {
            send("booster", new Dictionary<string, object> { { "booster", boosterType.ToString() } });
        }

        public void SendChestEvent(string source)
        {
            send("chest", new Dictionary<string, object> { { "source", source } });
        }

        public void SendMissionEvent(string missionId, int durationSeconds, string rewards)
        {
            send("mission", new Dictionary<string, object> { { "mission", missionId }, { "duration", durationSeconds }, { "rewards", rewards } });
        }

        public void SendOfferEvent(string offer, float price, string content, int durationSeconds, int secondsLeft, string action)
        {
            send("offer", new Dictionary<string, object> { { "offer", offer }, { "price", price }, { "content", content }, { "duration", durationSeconds }, { "left", secondsLeft }, { "action", action } });
        }

        public void SendVideoAdsEvent(AdsPlacement placement, AdsResult result, string objectId, AdsNetwork network)
        {
            send("video_ads", new Dictionary<string, object> { { "placement", placement.ToString() }, { "result", result.ToString() }, { "object", objectId }, { "network", network.ToString() } });
        }
    }
}
