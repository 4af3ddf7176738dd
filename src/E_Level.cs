/*
 * Level description held as data: name, card image, background and road strings, starting score,
 * and lists of holder points, path points and rounds, each list starting empty rather than null.
 */
using System.Collections.Generic;

public class E_Level
{
    public string Name;
    public string CardImage;
    public string Background;
    public string Road;
    public int InitScore;

    public List<E_Point> Holders = new List<E_Point>();
    public List<E_Point> Path = new List<E_Point>();
    public List<E_Round> Rounds = new List<E_Round>();
}
