namespace Clicker
{
    public enum MoneyType
    {
        Soft,
        Hard
    }
}
