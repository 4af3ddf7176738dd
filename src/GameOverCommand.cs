/*
 * Ends the current game by calling EndGame on the registered GameModel; the event data is ignored.
 */
using UnityEngine;

public class GameOverCommand : Controller
{
    public override void Execute(object data)
    {
        GameModel gameModel = GetModel<GameModel>();
        gameModel.EndGame();
    }
}
