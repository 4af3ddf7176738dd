using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from the host with a clean engine, clean MVC maps and its own
/// PlayerPrefs file, then plays it with the host's commands.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly GameHost Host;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Play()
    {
        MVC.Models.Clear();
        MVC.Views.Clear();
        MVC.CommandMap.Clear();
        Engine.Echo = false;
        Host = GameHost.Start(prefs, 7);
    }

    public void Dispose()
    {
        foreach (string f in Directory.GetFiles(Path.GetDirectoryName(prefs), Path.GetFileName(prefs) + "*")) File.Delete(f);
    }

    protected void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    /// <summary>Starts the game and waits for the logo to go.</summary>
    protected void Boot() => Host.Wait(4);

    protected static GameObject Ui(string path) => GameHost.Find("UI/" + path);
    protected static string Text(string path) => Ui(path).GetComponent<Text>().text;
    protected static bool Shown(string path) => Ui(path).activeInHierarchy;
    protected static Player Ball => GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    protected static GameModel Model => MVC.GetModel<GameModel>();
    protected bool Logged(string text) => Engine.Log.Any(l => l.Contains(text));

    /// <summary>The floating tips now on screen: their text, or the count they show.</summary>
    protected static string[] Tips() =>
        GameHost.Find("UI").transform.Cast<Transform>().Where(t => t.name == "tipsAnim(Clone)")
            .Select(t => t.Find("txt_tipsInfo").GetComponent<Text>().text is string info && info != "" ? info : t.Find("txt_renCount").GetComponent<Text>().text)
            .ToArray();

    /// <summary>A first jump that misses, which brings the end screen.</summary>
    protected void EndScreen()
    {
        TapAway();
        Host.Wait(2);
    }

    protected static Transform[] Platforms() =>
        GameObject.FindGameObjectWithTag("ItemManager").transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf && t.GetComponent<Target>() != null).ToArray();

    /// <summary>The active platform nearest ahead of the one the ball stands on.</summary>
    protected static Transform NextPlatform()
    {
        Transform current = Ball.CurrentTarget;
        return Platforms().Where(t => t.position.z > current.position.z).OrderBy(t => t.position.z).First();
    }

    static float AngleToNext()
    {
        Vector3 f = Ball.transform.forward, to = NextPlatform().position - Ball.transform.position;
        f.y = 0; to.y = 0;
        return Vector3.Angle(f, to);
    }

    /// <summary>Waits until the ball faces the next platform within the angle, and taps then.</summary>
    protected void TapFacingNext(float angle = 2f)
    {
        for (int i = 0; i < 600 && AngleToNext() > angle; i++) Host.Frame();
        Time.timeScale = 0;
        Host.Tap();
        Time.timeScale = 1;
    }

    /// <summary>Waits until the ball faces away from the next platform, and taps then.</summary>
    protected void TapAway()
    {
        for (int i = 0; i < 600 && AngleToNext() < 90; i++) Host.Frame();
        Host.Tap();
    }
}
