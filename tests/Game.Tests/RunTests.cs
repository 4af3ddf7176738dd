/*
 * Plays runs through the host: the start screen, scoring on landings, how a run ends and restarts,
 * and two game rules, the object pool and the level and colour change after ten points. Jumps are
 * aimed with TapFacingNext, which taps once the ball faces the next platform, and missed with
 * TapAway.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : Play
{
    [Fact]
    public void StartShowsTheStartScreenAndNinePlatforms()
    {
        // A tap during the logo is ignored, and the game stays in WaitForStart.
        Host.Wait(1);
        Host.Tap();
        Assert.Equal(GameState.WaitForStart, Game.Instance.state);
        Boot();
        Assert.True(Shown("Start"));
        Assert.False(Shown("Run"));
        Assert.Equal(9, Platforms().Length);
        Assert.False(GameHost.Find("Loading").transform.Find("jalvanexLogo").gameObject.activeSelf);
    }

    [Fact]
    public void LandingScoresOneThenPerfectJumpsScoreTwoAndThree()
    {
        Boot();
        // The first landing, with a 5-degree tolerance, scores 1; the 2-degree taps after it score
        // 2 and then 3, so 1 + 2 + 3 = 6.
        TapFacingNext(5);
        Host.Wait(1);
        Assert.Equal("1", Text("Run/texScore"));
        TapFacingNext();
        Host.Wait(1);
        Assert.Equal("3", Text("Run/texScore"));
        TapFacingNext();
        Host.Wait(1);
        Assert.Equal("6", Text("Run/texScore"));
        // V_winstar2 is logged along the way.
        Assert.True(Logged("V_winstar2"));
    }
}

public class EndTests : Play
{
    [Fact]
    public void AMissEndsTheRunAndSavesScoreBestAndCoins()
    {
        Boot();
        TapFacingNext(5);
        Host.Wait(1);
        // After one landing a miss ends the run: the end screen shows score 1, best 1 and the
        // saved coins, and the start score is saved as 1.
        TapAway();
        Host.Wait(2);
        Assert.False(Shown("Run"));
        Assert.True(Shown("End"));
        Assert.Equal("1", Text("End/texScore"));
        Assert.Equal("最高分:1", Text("End/texHiScore"));
        Assert.Equal(Saver.GetCoin().ToString(), Text("End/texCoin"));
        Assert.Equal(1, Saver.GetHiScore());
        Assert.Equal(1, Saver.GetStartScore());
        // The role carousel is shown along with the end screen.
        Assert.True(Shown("Role"));
        // A tap on the end screen shows the run HUD again, faded in to full sight.
        Host.Tap();
        Host.Wait(1);
        Assert.Equal(1, Ui("Run/texScore").GetComponent<UnityEngine.UI.Text>().color.a);
    }

    [Fact]
    public void RestartGivesAFreshRunFromZero()
    {
        Boot();
        TapFacingNext(5);
        Host.Wait(1);
        TapAway();
        Host.Wait(2);
        // Restart returns to the start screen with the ball on the platform at z 40, and a tap
        // starts a fresh run at score 0.
        Do("call UI/End UIEnd.OnClickRestart");
        Host.Wait(1);
        Assert.True(Shown("Start"));
        Assert.False(Shown("End"));
        Assert.Equal(40, Ball.CurrentTarget.position.z);
        Host.Tap();
        Assert.True(Shown("Run"));
        Assert.Equal("0", Text("Run/texScore"));
        Assert.Equal(GameState.Jump, Game.Instance.state);
        // Every second game shows an interstitial.
        Host.Wait(2);
        Assert.True(Logged("[platform] ShowInterstitial success"));
    }

    [Fact]
    public void APlatformMetByTheDeadlineDiesAndTakesTheBallWithIt()
    {
        Boot();
        TapFacingNext(5);
        Host.Wait(1);
        // The z of the platform the ball stands on identifies that platform later.
        float standing = Ball.CurrentTarget.position.z;
        // After three seconds of standing still the run is still waiting; three more and that
        // platform is gone, the ball is unparented and the end screen shows.
        Host.Wait(3);
        Assert.Equal(GameState.WaitForJump, Game.Instance.state);
        Host.Wait(3);
        Assert.DoesNotContain(Platforms(), p => p.position.z == standing);
        Assert.Null(Ball.transform.parent);
        Assert.True(Shown("End"));
    }
}

public class RuleTests : Play
{
    [Fact]
    public void ThePoolReusesDropsDestroyedObjectsAndSurvivesASceneLoad()
    {
        Boot();
        ObjectPool pool = ObjectPool.Instance;
        GameObject first = pool.Spawn("Block0");
        // A second Unspawn of the same block still leaves Spawn handing that block back.
        pool.Unspawn(first);
        pool.Unspawn(first);
        Assert.Same(first, pool.Spawn("Block0"));
        pool.Unspawn(first);
        // A pooled object destroyed outside the pool is dropped after a frame, so the next Spawn
        // builds a new one.
        Object.Destroy(first);
        Host.Frame();
        GameObject second = pool.Spawn("Block0");
        Assert.NotSame(first, second);
        pool.Unspawn(second);
        // A restart reloads the scene, yet the pooled block survives and is reused.
        Do("call UI Notification.OnClickRestart");
        Host.Wait(1);
        Assert.Same(second, pool.Spawn("Block0"));
    }

    [Fact]
    public void TenHitsRaiseTheLevelAndChangeTheColours()
    {
        Boot();
        // The colour index is recorded before the tenth point so it can be compared after.
        int colour = DynamicData.Col_Index;
        Renderer mesh = Platforms().Last().Find("mesh").GetComponent<Renderer>();
        // Nine points keep level 0; the tenth raises it to 1 and picks another colour index.
        for (int i = 0; i < 9; i++) Do("call UI Notification.OnClickAddScore");
        Assert.Equal(0, DynamicData.LEVEL);
        Do("call UI Notification.OnClickAddScore");
        Assert.Equal(1, DynamicData.LEVEL);
        Assert.NotEqual(colour, DynamicData.Col_Index);
        // After the background colour duration, the last platform's mesh and the background's bg
        // take the colours at the new index.
        Host.Wait(DynamicData.Col_Dur_BG);
        ItemManager items = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
        Assert.Equal(items.col_target[DynamicData.Col_Index], mesh.material.GetColor("_MainColor"));
        Background bg = GameObject.FindGameObjectWithTag("BG").GetComponent<Background>();
        Assert.Equal(bg.col_bakcground_buttom[DynamicData.Col_Index], bg.transform.Find("bg").GetComponent<Renderer>().material.GetColor("_TopColor"));
    }
}
