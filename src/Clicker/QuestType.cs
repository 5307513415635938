namespace Clicker
{
    public enum QuestType
    {
    }
}
