/*
 * Covers the flows that wait on the platform layer: videos, payments, redeem codes, the rating,
 * sharing, the back key and the platform clock. Each request appears as a [platform] line in
 * Engine.Log. The tests check those lines and also the rewards that follow once the answer
 * arrives, usually a fraction of a second or a few seconds of host time later.
 * Platform.BillingPaid switches payments from failing to paying.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs that wait on the phone platform's answers.</summary>
public class PlatformTests : Play
{
    [Fact]
    public void ReviveGoesOnFromTheScoreAndIsOfferedOnce()
    {
        Boot();
        TapFacingNext(5);
        Host.Wait(1);
        // After one landing, a miss ends the run, and the continue button is offered.
        TapAway();
        Host.Wait(2);
        Assert.True(Shown("End/imgBtnContinue"));
        // Reviving plays a restart video and hides the end screen; the run goes on from score 1,
        // so the next landing makes it 2.
        Do("call UI/End UIEnd.OnClickRevive");
        Host.Wait(1);
        Assert.True(Logged("[platform] ShowVideo restart"));
        Assert.False(Shown("End"));
        TapFacingNext(5);
        Assert.Equal("1", Text("Run/texScore"));
        Host.Wait(1);
        Assert.Equal("2", Text("Run/texScore"));
        // A second miss brings the end screen without the continue button, so revive is offered
        // only once here.
        TapAway();
        Host.Wait(2);
        Assert.True(Shown("End"));
        Assert.False(Shown("End/imgBtnContinue"));
    }

    [Fact]
    public void TheRewardVideoPaysAHundredThenRefusesForAMinute()
    {
        Boot();
        EndScreen();
        // The first video pays 100 coins, and the video count label then reads 4.
        Do("call UI/End UIEnd.OnClickVideoAward");
        Host.Wait(0.5f);
        Assert.Equal(100, Saver.GetCoin());
        Assert.Equal("100", Text("End/texCoin"));
        Assert.Equal("4", Text("End/txt_videoNum"));
        // A second request within a minute is refused with a tip and pays nothing; after 61
        // seconds another video pays 100 more.
        Do("call UI/End UIEnd.OnClickVideoAward");
        Assert.Contains("请求过于频繁，请稍后再试！", Tips());
        Assert.Equal(100, Saver.GetCoin());
        Host.Wait(61);
        Do("call UI/End UIEnd.OnClickVideoAward");
        Host.Wait(0.5f);
        Assert.Equal(200, Saver.GetCoin());
    }

    [Fact]
    public void AFreeTrialDressesTheNextRunInTheTrialRoleOnce()
    {
        Boot();
        EndScreen();
        // One drag of -130 reaches the second role, Candy, which is not owned here.
        Do("drag UI/Role/transContent -130");
        Host.Wait(1);
        Assert.Equal("糖果", Text("Role/texName"));
        // The trial dresses the next run's ball in Candy instead of Classic.
        Do("call UI/Role UIRole.OnClickTrial");
        Host.Wait(1);
        Host.Tap();
        Assert.True(Ball.transform.Find("Candy").gameObject.activeSelf);
        Assert.False(Ball.transform.Find("Classic").gameObject.activeSelf);
        Host.Wait(2);
        // After a restart the ball wears Classic again, so the trial lasted one run.
        Do("call UI/End UIEnd.OnClickRestart");
        Host.Wait(1);
        Host.Tap();
        Assert.True(Ball.transform.Find("Classic").gameObject.activeSelf);
        Assert.False(Ball.transform.Find("Candy").gameObject.activeSelf);
    }

    [Fact]
    public void ACoinPackIsAPayErrorWhileUnpaidAndTwiceThePackOnTheFirstPaidPurchase()
    {
        Boot();
        // Buying pack 1 sends a DoPay request; with billing unpaid the answer is PayError, no
        // coins are paid and the shop shows its billing notice.
        Do("call UI Notification.OnClickShop", "call UI/Shop UIShop.OnClickBuy 1");
        Host.Wait(0.2f);
        Assert.True(Logged("[platform] DoPay 6 1 1200钻石 购买1200钻石赠送1200钻石"));
        Assert.True(Logged("PayError"));
        Assert.Equal(0, Saver.GetCoin());
        Assert.Equal("计费暂时不可用", Text("Shop/txt_AdTiP"));

        // With billing paid, the first purchase of the 1200 pack pays twice: 2400 coins are saved,
        // held in the model and shown in a tip, and the first-purchase hint is cleared.
        Platform.BillingPaid = true;
        Do("call UI/Shop UIShop.OnClickBuy 1");
        Host.Wait(0.2f);
        Assert.Equal(2400, Saver.GetCoin());
        Assert.Equal(2400, Model.Coin);
        Assert.Contains("2400", Tips());
        Assert.Equal("", Text("Shop/txt_hotTip0"));
    }

    [Fact]
    public void ARedeemCodePaysOnceAndAnUnknownCodeIsRefused()
    {
        Boot();
        // A valid code pays its amount once, to both the model and the save.
        Do("call UI Notification.OnClickRedeemCode", "type UI/RedeemCode/input COINS3960", "call UI/RedeemCode UIRedeemCode.OnClickOk");
        Host.Wait(0.2f);
        Assert.Equal(3960, Model.Coin);
        Assert.Equal(3960, Saver.GetCoin());
        // An unknown code and a reused one are each refused with their own tip, and neither pays.
        Do("type UI/RedeemCode/input NOSUCHCODE", "call UI/RedeemCode UIRedeemCode.OnClickOk");
        Assert.Contains("兑换码无效", Tips());
        Do("type UI/RedeemCode/input COINS3960", "call UI/RedeemCode UIRedeemCode.OnClickOk");
        Assert.Contains("兑换码已使用", Tips());
        Assert.Equal(3960, Model.Coin);

        // DOUBLE600 pays 600 coins (3960 + 600 = 4560) and an hour of double coins: 3600 seconds,
        // less up to 5 of elapsed time.
        Do("type UI/RedeemCode/input DOUBLE600", "call UI/RedeemCode UIRedeemCode.OnClickOk");
        // The server answers on the next frame; the panel closed then still pays the hour.
        Host.Frame();
        Do("call UI Notification.OnClickRedeemCode");
        Host.Wait(2);
        Assert.Equal(4560, Model.Coin);
        Assert.True(Saver.GetDoubleCoinOpen());
        Assert.InRange(long.Parse(Saver.GetDoubleCoinTime()) - Game.Instance.Timer.GameTime, 3600 - 5, 3600);
    }

    [Fact]
    public void FiveStarsOpenTheMarketAndGrantAnHourOfDoubleCoins()
    {
        Boot();
        // With tog_type4 turned on last, OK opens the market.
        Do("call UI Notification.OnClickGoodComment", "toggle UI/GoodComment/tog_type2", "toggle UI/GoodComment/tog_type4", "call UI/GoodComment UIGoodComment.OnClickOk");
        Host.Wait(2);
        Assert.True(Logged("[platform] GotoMarket"));
        Assert.False(Shown("GoodComment"));
        Assert.True(Saver.GetIsComment());
        Assert.True(Saver.GetDoubleCoinOpen());
        // The reward is an hour of double coins, matching the 60 minutes on the energy panel.
        Assert.InRange(long.Parse(Saver.GetDoubleCoinTime()) - Game.Instance.Timer.GameTime, 3600 - 5, 3600);
        Assert.Equal("持续时间增加60分钟", Text("energyPlane/txt_energyInfo"));
    }

    [Fact]
    public void BackFromSharingAfterEightSecondsShowsTheAwardThatPaysAHundred()
    {
        Boot();
        // The debug end button reaches the end screen, where sharing is offered.
        Do("call UI Notification.OnClickEnd");
        Assert.True(Shown("End/imgBtnShare"));
        // Fifteen seconds in the background after the share count as coming back from sharing, and
        // the award tip appears.
        Do("call UI/End UIEnd.OnClickShare", "background 15");
        Assert.True(Shown("shareAwardTipsPlane"));
        // Closing the tip pays 100 coins and clears the first-share flag.
        Do("call UI UICanvas.CloseAwardTips");
        Assert.False(Shown("shareAwardTipsPlane"));
        Assert.Equal(100, Saver.GetCoin());
        Assert.False(Saver.GetFirstShare());
    }

    [Fact]
    public void TheBackKeyShowsTipsThenQuitsOnTheSecondPress()
    {
        Boot();
        // The first back press shows the tips, which hide again within 3.1 seconds.
        Assert.True(Host.Execute("key Escape"));
        Assert.True(GameHost.Find("Loading/tips").activeSelf);
        Host.Wait(3.1f);
        Assert.False(GameHost.Find("Loading/tips").activeSelf);
        // Two quick presses quit: ExitSDK is logged, and the host's next command returns false.
        Do("key Escape", "key Escape");
        Assert.False(Host.Execute("wait 0.1"));
        Assert.True(Logged("[platform] ExitSDK"));
    }

    [Fact]
    public void OnlineThePlatformClockSetsTheGameTime()
    {
        Boot();
        // GameTime is set to a value far from now, so the check shows it was replaced.
        Game.Instance.Timer.GameTime = 5;
        // Going online and coming back from the background lets the platform clock set GameTime to
        // the current Unix time, within two seconds.
        Do("online on", "background 0");
        Host.Frame();
        Assert.InRange(Game.Instance.Timer.GameTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    }
}
