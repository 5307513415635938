namespace Clicker
{
    public static class TutorialState
    {
        public const int Complete = 0;
    }
}
