/// <summary>
/// Applies a coin change to the model by adding the CoinChanged delta from ScoreArgs to
/// GameModel.Coin, so a negative delta lowers it; data of any other type throws on the cast.
/// </summary>
public class UpdateCoinCommand : Controller
{
    public override void Execute(object data)
    {
        GameModel model = GetModel<GameModel>();
        ScoreArgs arg = (ScoreArgs)data;
        model.Coin += arg.CoinChanged;
    }
}
