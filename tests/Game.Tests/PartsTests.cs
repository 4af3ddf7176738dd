/*
 * Checks coin pickup while double coins run, along with several smaller parts: looking up a view,
 * saving progress, the add-block button and the pool, reading the network time from an HTTP
 * server, and loading an image from a file URL. Most tests boot the game first, while the progress
 * test goes only through Saver and PlayerPrefs.
 */
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Coins, and the parts that the code had left unreached.</summary>
public class PartsTests : Play
{
    [Fact]
    public void FlyingThroughTheCoinTrailPaysEachCoinTwiceWhileDoubleCoinsRun()
    {
        Boot();
        TapFacingNext(5);
        Host.Wait(1);
        Transform coins = GameObject.FindGameObjectWithTag("ItemManager").transform.Find("Coins");
        // A jump lays out a coin trail, with more than three coins active.
        Assert.True(coins.Cast<Transform>().Count(c => c.gameObject.activeSelf) > 3);
        Saver.SetDoubleCoinOpen(1);
        // Double coins are turned on for 600 seconds before the next jump, so coins eaten on that
        // jump count twice.
        Saver.SetDoubleCoinTime((Game.Instance.Timer.GameTime + 600).ToString());
        TapFacingNext();
        Host.Wait(1);
        // The eat sound is logged once per coin, and the coin total must be twice that count.
        int eaten = Engine.Log.Count(l => l == "[audio] play eat at volume 1");
        Assert.True(eaten > 3);
        Assert.Equal(2 * eaten, Model.Coin);
        Assert.Equal(Model.Coin.ToString(), Text("Run/texCoin"));
    }

    [Fact]
    public void GetViewFindsARegisteredView()
    {
        Boot();
        Assert.Same(Ui("End").GetComponent<UIEnd>(), MVC.GetView<UIEnd>());
    }

    [Fact]
    public void ProgressIsKeptInPlayerPrefs()
    {
        Saver.SetProgress(3);
        // Saver keeps the progress under the key S_GameProgress.
        Assert.Equal(3, PlayerPrefs.GetInt("S_GameProgress"));
        Assert.Equal(3, Saver.GetProgress());
    }

    [Fact]
    public void TheAddBlockButtonSpawnsABlockThatGoesBackToThePoolASecondLater()
    {
        Boot();
        Do("call UI Notification.OnClickAddBlock");
        // The spawned block is found by its clone name.
        GameObject block = GameObject.Find("Block0(Clone)");
        Assert.NotNull(block);
        Host.Wait(1.1f);
        // A second later the block is inactive and back under the pool's transform.
        Assert.False(block.activeSelf);
        Assert.Same(ObjectPool.Instance.transform, block.transform.parent);
    }

    [Fact]
    public void TheNetworkTimeIsReadFromTheConfiguredServer()
    {
        var listener = new HttpListener();
        // The port, between 20000 and 39999, follows from the process id.
        int port = 20000 + System.Environment.ProcessId % 20000;
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // The server answers a single request with the text 0=1765620000123.
        Task.Run(() =>
        {
            HttpListenerContext context = listener.GetContext();
            byte[] reply = Encoding.UTF8.GetBytes("0=1765620000123");
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        });
        Host.Frame();
        Game.Instance.Timer.timeServerUrl = $"http://127.0.0.1:{port}/time";
        // The value read is that number without its last three digits: 1765620000.
        Assert.Equal(1765620000, Game.Instance.Timer.GetRegisterNetworkTime());
        listener.Stop();
    }

    [Fact]
    public void LoadImagePutsTheDownloadedPictureIntoAnImage()
    {
        Boot();
        Image image = Ui("Start/imgLogo").GetComponent<Image>();
        // The loader runs as a coroutine on the game, so frames must run for it to finish.
        Game.Instance.StartCoroutine(Tools.LoadImage("file://" + Resources.Root + "/Res/2.png", image));
        // The file is read on another thread: give it up to a second of real time.
        for (int i = 0; i < 100 && image.sprite == null; i++) { Host.Frame(); System.Threading.Thread.Sleep(10); }
        // 2.png gives a texture 48 pixels wide and a sprite 24 pixels high.
        Assert.Equal(48, image.sprite.texture.width);
        Assert.Equal(24, image.sprite.rect.height);
    }
}
