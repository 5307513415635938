namespace Clicker
{
    public enum GameCategory
    {
        empty,
        booster,
        monster,
        planet
    }
}
