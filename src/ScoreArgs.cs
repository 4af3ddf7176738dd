/*
 * Event payload for score and coin values; UpdateScoreCommand reads its ScoreChange.
 */
using UnityEngine;

public class ScoreArgs {
    public int Score;
    public int HiScore;
    public int ScoreChange;

    public int CoinChanged;
    public int TotalCoins;
}
