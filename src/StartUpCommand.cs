/// <summary>
/// Bootstraps the game. It registers the single GameModel, binds each event name to the controller
/// type that handles it, and then loads scene 1. The model is registered first because the scene 1
/// branch of EnterSceneCommand fetches it with GetModel.
/// </summary>
public class StartUpCommand : Controller
{
    public override void Execute(object data)
    {
        //注册Model
     RegisterModel(new GameModel());


        //注册指令
        RegisterController("E_EnterScene", typeof(EnterSceneCommand));
        RegisterController("E_ExitScene", typeof(ExitSceneCommand));
        RegisterController("E_GameStart", typeof(StartGameCommand));
        RegisterController("E_Restart", typeof(RestartGameCommand));
        RegisterController("E_GameOver", typeof(GameOverCommand));

        RegisterController("E_UpdateScore", typeof(UpdateScoreCommand));
        RegisterController("E_UpdateCoin", typeof(UpdateCoinCommand));

        RegisterController("E_Unlock", typeof(UnlockRoleCommand));

        Game.Instance.LoadScene(1);
    }
}
