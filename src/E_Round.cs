/// <summary>
/// Pairs a monster ID with a count, both set through the constructor.
/// </summary>
public class E_Round
{
    public int MonsterID;
    public int Count;

    public E_Round(int id, int count)
    {
        MonsterID = id;
        Count = count;
    }
}
