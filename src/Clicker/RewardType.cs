namespace Clicker
{
    public enum RewardType
    {
        MoneyHard,
        MoneySoft,
        NoAds,
        MoneySoftBySoftSpeed,
        MaxCreature,
        RandomCreatureFromCurrentEpoch,
        BoosterIncomeX4,
        BoosterCreaturesDiscount
    }
}
