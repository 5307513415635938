namespace Clicker
{
    public enum UIState
    {
        LoadingFirst,
        Loading,
        Game,
        Map,
        BankSoft,
        BankHard,
        Boosters
    }
}
