namespace Clicker
{
    public enum GameScreen
    {
        empty,
        game,
        boosters,
        map,
        monsters,
        collection,
        missions,
        vip
    }
}
