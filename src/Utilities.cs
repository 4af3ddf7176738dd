using UnityEngine;

public class Utilities : ApplicationBase<Utilities>
{
    private void Start()
    {
        // Keeps this event relay alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// update score to HUD
    /// </summary>
    /// <param name="num">score gained, added to the running score (成绩)</param>
    public void UpdateScore(int num)
    {
        // Only ScoreChange is set; listeners of E_UpdateScore must not read CoinChanged.
        ScoreArgs args = new ScoreArgs
        {
            ScoreChange = num,
        };

        SendEvent("E_UpdateScore", args);
    }

    /// <summary>
    /// update coin to HUD
    /// </summary>
    /// <param name="num">coins gained, added to the coin total (金币数量)</param>
    public void UpdateCoin(int num)
    {
        // The argument is an increment, as UpdateCoinCommand adds it to the total.
        ScoreArgs args = new ScoreArgs
        {
            CoinChanged = num,
        };

        SendEvent("E_UpdateCoin", args);
    }
    /// <summary>
    /// Adds the game object.
    /// </summary>
    /// <param name="eventName">事件名-</param>
    public void AddGameObject(string eventName, object data)
    {
        SendEvent(eventName, data);
    }
}
