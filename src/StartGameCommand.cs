/*
 * Starts a run by switching the game state to GameState.Jump; the event data is unused.
 */
using UnityEngine;

public class StartGameCommand : Controller
{
    public override void Execute(object data)
    {
        Game.Instance.ChangeState(GameState.Jump);
    }
}
