/*
 * EventArgs recording which mouse button clicked which E_Tile, both set through the constructor.
 */
using System;

public class TileClickEventArgs : EventArgs
{
    public E_Tile Tile;
    public int MouseButton;
    public TileClickEventArgs(int mouseButton, E_Tile tile) 
    {
        MouseButton = mouseButton;
        Tile = tile;
    }
}
