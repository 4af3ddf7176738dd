/// <summary>
/// Integer X and Y coordinate pair, both set through the constructor.
/// </summary>
public class E_Point
{
    public int X;
    public int Y;
    public E_Point(int x, int y)
    {
        X = x;
        Y = y;
    }
}
