/// <summary>
/// Casts data to ScoreArgs, stores ScoreChange as the model's AddScore and adds it to Score; null
/// data throws when ScoreChange is read.
/// </summary>
public class UpdateScoreCommand : Controller {
    public UpdateScoreCommand() {
    }

    public override void Execute(object data) {
        GameModel model = GetModel<GameModel>();
        ScoreArgs args = (ScoreArgs)data;
        model.AddScore = args.ScoreChange;
        model.Score += args.ScoreChange;
    }
}
