/// <summary>
/// Grid tile with X and Y coordinates, a CanHold flag that starts false, and an untyped Data slot;
/// ToString prints X, Y and CanHold.
/// </summary>
public class E_Tile
{
    public int X;
    public int Y;
    public bool CanHold;
    public object Data;

    public E_Tile(int x, int y)
    {
        X = x;
        Y = y;
    }

    public override string ToString()
    {
        return string.Format("[X:{0}, Y:{1}, CanHold:{2}]", X, Y, CanHold);
    }
}
