namespace Clicker
{
    public interface IWeighted
    {
        int GetWeight();

        int ReverseWeight { get; set; }
    }
}
