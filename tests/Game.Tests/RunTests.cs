using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : Play
{
    [Fact]
    public void StartShowsTheStartScreenAndNinePlatforms()
    {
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
        TapFacingNext(5);
        Host.Wait(1);
        Assert.Equal("1", Text("Run/texScore"));
        TapFacingNext();
        Host.Wait(1);
        Assert.Equal("3", Text("Run/texScore"));
        TapFacingNext();
        Host.Wait(1);
        Assert.Equal("6", Text("Run/texScore"));
        Assert.True(Logged("V_winstar2"));
    }
}
