namespace Clicker
{
    public enum UpgradeType
    {
        BubbleCreature,
        BubbleTime,
        MergeBonus,
        MoneyBox
    }
}
