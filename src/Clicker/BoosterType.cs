namespace Clicker
{
    public enum BoosterType
    {
        Income,
        IncomeX4,
        BubbleTime,
        CreaturesDiscount
    }
}
