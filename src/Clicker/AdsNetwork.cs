namespace Clicker
{
    public enum AdsNetwork
    {
        unity,
        admob,
        facebook
    }
}
