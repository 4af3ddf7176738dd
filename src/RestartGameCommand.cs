/*
 * Restarts play by returning all pooled objects, closing the banner through Saver and reloading
 * scene 1, in that order.
 */
using UnityEngine;

public class RestartGameCommand : Controller
{
    public override void Execute(object data)
    {
        ObjectPool.Instance.UnspawnAll();
        Saver.CloseBanner();
        Game.Instance.LoadScene(1);
    }
}
