/*
 * Drives the menus and panels through the game host and checks what each changes: which objects
 * are shown, label text, values saved through Saver or held in the model, and lines written to
 * Engine.Log. Each test starts with Boot, which waits out the logo, and several reach the end
 * screen through EndScreen, a first jump that misses. Delays, cooldowns and countdowns are passed
 * with Host.Wait, so they are traced in seconds of host time. Panels are opened and closed by
 * calling their handlers, and widgets are driven with the host's click, drag, type and toggle
 * commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus and panels, as a player opens and uses them.</summary>
public class MenuTests : Play
{
    [Fact]
    public void PauseFreezesTimeAndResumes()
    {
        Boot();
        // Jumps first, so the pause interrupts a run; this is why resuming returns to WaitForJump.
        TapFacingNext(5);
        Host.Wait(1);
        Do("call UI Notification.OnClickPause");
        Assert.True(Shown("Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(GameState.Pause, Game.Instance.state);
        // The camera must not move during a second of host time while the time scale is 0.
        Vector3 camera = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        Host.Wait(1);
        Assert.Equal(camera, GameObject.FindGameObjectWithTag("MainCamera").transform.position);
        Do("call UI Notification.OnClickPause");
        Assert.False(Shown("Pause"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameState.WaitForJump, Game.Instance.state);
    }

    [Fact]
    public void SettingsToggleSoundAndShowTheVersion()
    {
        Boot();
        Do("call UI Notification.OnClickSetting");
        Assert.True(Shown("Setting"));
        Assert.True(Shown("Setting/aboutUsBtn"));
        // The first click turns sound off: the saved flag, both volumes and the icon's gray tint
        // all follow it.
        Do("call UI Notification.OnClickSound");
        Assert.False(Saver.GetSoundOpen());
        Assert.Equal(0, Game.Instance.Sound.EffectVolume);
        Assert.Equal(0, Game.Instance.Sound.BgVolume);
        Assert.Equal(Color.gray, Ui("Setting/sound").GetComponent<Image>().color);
        // A second click turns sound back on, and the background volume returns to 1.
        Do("call UI Notification.OnClickSound");
        Assert.Equal(1, Game.Instance.Sound.BgVolume);
        Do("call UI Notification.OnClickAboutUs");
        Assert.True(Shown("Setting/aboutUsPlane"));
        Assert.Equal("版本号：1.0.0", Text("Setting/txt_versionName"));
        Do("call UI Notification.OnClickSetting");
        Assert.False(Shown("Setting"));
    }

    [Fact]
    public void TodaysSignInGrantsDayOneAndClosesTheSignTip()
    {
        Boot();
        EndScreen();
        // The end screen shows the sign tip before the claim; it is checked again once the reward
        // has come.
        Assert.True(Shown("End/SignTips"));
        Do("call UI Notification.OnClickSign");
        // On a first sign-in only the first day's slot is open.
        Assert.True(Shown("Sign/btn_Sign0"));
        Assert.False(Shown("Sign/btn_Sign1"));
        Do("click UI/Sign/btn_Sign0");
        Assert.True(Shown("Sign/img_SignsOk0"));
        // Closing the panel at once still lets the delayed reward come.
        Do("call UI Notification.OnClickSign");
        Host.Wait(1.5f);
        Assert.Equal(1, Saver.GetSignIn());
        Assert.False(Shown("End/SignTips"));
        // The reward adds 600 seconds of double coins; the range allows up to two seconds of game
        // time to pass between the grant and this check.
        Assert.InRange(long.Parse(Saver.GetDoubleCoinTime()) - Game.Instance.Timer.GameTime, 598, 600);
        Do("call UI Notification.OnClickSign");
        Host.Wait(1);
        Do("call UI Notification.OnClickSign");
        // The same day, the second day's slot stays closed.
        Assert.False(Shown("Sign/btn_Sign1"));
        // The next daily reset opens the next day's slot.
        Saver.SetUpdateTime((Game.Instance.Timer.GameTime + 2).ToString());
        Game.Instance.Timer.Init();
        Host.Wait(3);
        Do("call UI Notification.OnClickSign");
        Host.Wait(1);
        Do("call UI Notification.OnClickSign");
        Assert.True(Shown("Sign/btn_Sign1"));
    }

    [Fact]
    public void AVideoDoublesTheSignIn()
    {
        Boot();
        Do("call UI Notification.OnClickSign");
        Assert.True(Shown("Sign/btn_Free0"));
        // The free slot claims the day through a video.
        Do("click UI/Sign/btn_Free0");
        Host.Wait(1.5f);
        // The video is requested with the signin placement, and the doubled reward gives 1200
        // seconds, twice the 600 of a plain claim.
        Assert.True(Logged("[platform] ShowVideo signin"));
        Assert.InRange(long.Parse(Saver.GetDoubleCoinTime()) - Game.Instance.Timer.GameTime, 1198, 1200);
    }

    [Fact]
    public void TheGiftOpensAfterItsWaitAndPaysRisingAmounts()
    {
        Boot();
        EndScreen();
        // Before it opens, the gift shows a countdown of less than a minute.
        Assert.Matches(@"00:00:\d\d", Text("End/Gift/texGiftTime"));
        // A click before the wait ends pays nothing.
        Do("click UI/End/Gift/imgBtnGift");
        Assert.Equal(0, Saver.GetCoin());
        Host.Wait(60);
        Do("click UI/End/Gift/imgBtnGift");
        // The first gift pays 20 coins, and the gift count label then reads 4.
        Assert.Equal(20, Saver.GetCoin());
        Assert.Equal("4", Text("End/Gift/texGiftNum"));
        // The next wait is longer than 100 seconds: a click then pays nothing, while a click 21
        // seconds later pays 30, which makes 50 in all.
        Host.Wait(100);
        Do("click UI/End/Gift/imgBtnGift");
        Assert.Equal(20, Saver.GetCoin());
        Host.Wait(21);
        Do("click UI/End/Gift/imgBtnGift");
        Assert.Equal(50, Saver.GetCoin());
    }

    [Fact]
    public void TheShopSellsDoubleCoinTimeForCoins()
    {
        // 350 coins cover the 300 that item 5 costs; the 50 left are not enough for item 4.
        Saver.SetCoin(350);
        Boot();
        Do("call UI Notification.OnClickShop");
        Assert.True(Shown("Shop"));
        Assert.Equal("首充金币x2", Text("Shop/txt_hotTip0"));
        Do("call UI/Shop UIShop.OnClickBuy 5");
        Host.Wait(1.5f);
        Assert.Equal(50, Saver.GetCoin());
        Assert.True(Saver.GetDoubleCoinOpen());
        // Buying double coins opens the energy panel, which shows 30 minutes added and a countdown
        // just under 30 minutes.
        Assert.Equal("持续时间增加30分钟", Text("energyPlane/txt_energyInfo"));
        Assert.StartsWith("00:29:5", Text("energyPlane/txt_energyTime"));
        // OnClickSure closes the energy panel.
        Do("call UI UICanvas.OnClickSure");
        Assert.False(Shown("energyPlane/txt_energyTime"));
        Do("call UI/Shop UIShop.OnClickBuy 4");
        Assert.Contains("钻石不足", Tips());
        Assert.Equal(50, Saver.GetCoin());
        // Going back leaves the shop shown for less than a second before it hides.
        Do("call UI Notification.OnClickShopBack");
        Assert.True(Shown("Shop"));
        Host.Wait(1);
        Assert.False(Shown("Shop"));
    }

    [Fact]
    public void TheRoleCarouselChoosesOwnedRolesAndUnlocksWithCoins()
    {
        Saver.SetCoin(250);
        // The second role is marked owned beforehand, and 250 coins fall short of the third role's
        // price of 300.
        Saver.SetRoleOwn(2, "Candy");
        Boot();
        EndScreen();
        Assert.Equal(11, Ui("Role/transContent").transform.childCount);
        Assert.Equal("经典", Text("Role/texName"));
        // A drag of -130 moves the carousel one role on, and reaching an owned role saves it as
        // the chosen role.
        Do("drag UI/Role/transContent -130");
        Host.Wait(1);
        Assert.Equal("糖果", Text("Role/texName"));
        Assert.Equal(2, Saver.GetRole());
        Do("drag UI/Role/transContent -130");
        Host.Wait(1);
        Assert.Equal("熔岩", Text("Role/texName"));
        // The third role is locked, so its price is shown.
        Assert.Equal("300", Text("Role/texUnlockProgress"));
        Do("call UI Notification.OnClickUnlock");
        Assert.Contains("没有足够钻石解锁", Tips());
        Assert.False(Shown("Unlock"));
        // Two drags of +130 return to the first role, which is saved as chosen again.
        Do("drag UI/Role/transContent 130");
        Host.Wait(1);
        Do("drag UI/Role/transContent 130");
        Host.Wait(1);
        Assert.Equal("经典", Text("Role/texName"));
        Assert.Equal(1, Saver.GetRole());
    }

    [Fact]
    public void UnlockingARoleSpendsItsPriceAndRevealsIt()
    {
        // Unlocking the second role costs 200, so 250 - 200 leaves 50.
        Saver.SetCoin(250);
        Boot();
        EndScreen();
        Do("drag UI/Role/transContent -130");
        Host.Wait(1);
        Do("call UI Notification.OnClickUnlock");
        Assert.Equal(50, Saver.GetCoin());
        // Unlocking makes the role owned and selects it at once.
        Assert.True(Saver.GetRoleOwn(2, "Candy"));
        Assert.Equal(2, Saver.GetRole());
        Assert.True(Shown("Unlock"));
        // The unlock panel's play button appears later, within 2.5 seconds.
        Assert.False(Shown("Unlock/transBtnPlay"));
        Host.Wait(2.5f);
        Assert.True(Shown("Unlock/transBtnPlay"));
        Assert.Equal("Candy", Ui("Unlock/transBtnNewRole").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheRedeemBoxRefusesEmptyAndRepeatedInput()
    {
        Boot();
        // Pressing OK with nothing typed shows the empty-input tip.
        Do("call UI Notification.OnClickRedeemCode", "call UI/RedeemCode UIRedeemCode.OnClickOk");
        Assert.Contains("输入不能为空", Tips());
        Do("type UI/RedeemCode/input COINS1200", "call UI/RedeemCode UIRedeemCode.OnClickOk");
        // The same code a second time is refused as repeated input, and the coins show it was paid
        // only once.
        Do("type UI/RedeemCode/input COINS1200", "call UI/RedeemCode UIRedeemCode.OnClickOk");
        Assert.Contains("请不要重复输入", Tips());
        Assert.Equal(1200, Model.Coin);
        // After this call the input can't be typed into: the host logs that and the field keeps
        // the last code.
        Do("call UI Notification.OnClickRedeemCode", "type UI/RedeemCode/input COINS3960");
        Assert.True(Logged("[host] UI/RedeemCode/input is not typable now"));
        Assert.Equal("COINS1200", Ui("RedeemCode/input").GetComponent<InputField>().text);
    }

    [Fact]
    public void FewerStarsThankThePlayerAndCloseTheRating()
    {
        Boot();
        Do("call UI Notification.OnClickGoodComment");
        // The last toggle, tog_type4, starts on; the toggles share a group, so turning on
        // tog_type2 turns it off.
        Assert.True(Ui("GoodComment/tog_type4").GetComponent<Toggle>().isOn);
        Do("toggle UI/GoodComment/tog_type2");
        Assert.False(Ui("GoodComment/tog_type4").GetComponent<Toggle>().isOn);
        // A lower rating thanks the player and does not open the market, but it still marks the
        // comment as done and closes the panel.
        Do("call UI/GoodComment UIGoodComment.OnClickOk");
        Assert.Contains("感谢您的反馈，我们会更加努力做得更好", Tips());
        Assert.False(Logged("GotoMarket"));
        Assert.True(Saver.GetIsComment());
        Assert.False(Shown("GoodComment"));
    }

    [Fact]
    public void RankIsNotOpenYetAndTheEndScreenLeaderboardToggles()
    {
        Boot();
        // From the main menu, the rank button only shows a not-open tip.
        Do("call UI Notification.OnClickRank");
        Assert.Contains("暂未开启，敬请期待！", Tips());
        EndScreen();
        // On the end screen the rank button toggles the Rank panel: the banner closes while the
        // panel is open and the main banner shows again after.
        Do("call UI/End UIEnd.OnClickRank");
        Assert.True(Shown("Rank"));
        // The last matching log line is taken, so this checks the latest banner call.
        Assert.Equal("[platform] CloseBanner", Engine.Log.Last(l => l.Contains("Banner")));
        Do("call UI/End UIEnd.OnClickRank");
        Assert.False(Shown("Rank"));
        Assert.Equal("[platform] ShowBanner main", Engine.Log.Last(l => l.Contains("Banner")));
    }

    [Fact]
    public void DoubleCoinTimeCountsDownOnTheHudAndEndScreen()
    {
        Boot();
        Saver.SetDoubleCoinOpen(1);
        // 3725 seconds is 1:02:05, so a second or so after the tap the HUD reads 01:02:0x.
        Saver.SetDoubleCoinTime((Game.Instance.Timer.GameTime + 3725).ToString());
        Host.Tap();
        Host.Wait(1.1f);
        Assert.Matches(@"01:02:0\d", Text("Run/txt_CountDown"));
        EndScreen();
        Assert.True(Shown("End/doubleCoins"));
        Assert.Matches(@"01:02:0\d", Text("End/txt_CountDown"));
        // Moving the end to two seconds ahead lets three seconds of waiting expire it, and the
        // end-screen badge hides.
        Saver.SetDoubleCoinTime((Game.Instance.Timer.GameTime + 2).ToString());
        Host.Wait(3);
        Assert.False(Shown("End/doubleCoins"));
    }

    [Fact]
    public void ThirtyIdleSecondsAskForTheMainInterstitial()
    {
        Boot();
        Host.Tap();
        // 29 idle seconds after the tap are not enough for the interstitial; 31 are.
        Host.Wait(29);
        Assert.False(Logged("ShowInterstitial main"));
        Host.Wait(2);
        Assert.True(Logged("[platform] ShowInterstitial main"));
    }

    [Fact]
    public void DebugButtonsAddScoreCoinsEndTheRunAndReload()
    {
        Boot();
        TapFacingNext(5);
        Host.Wait(1);
        // From a score of 1, add-score gives 2 and add-coin gives 1.
        Do("call UI Notification.OnClickAddScore", "call UI Notification.OnClickAddCoin");
        Assert.Equal("2", Text("Run/texScore"));
        Assert.Equal("1", Text("Run/texCoin"));
        // OnClickEnd ends the run, and the end screen keeps the score.
        Do("call UI Notification.OnClickEnd");
        Host.Wait(1);
        Assert.True(Shown("End"));
        Assert.Equal("2", Text("End/texScore"));
        // The debug button reloads scene 0, which shows the loading logo again; a second Boot
        // reaches the start screen with the end screen gone.
        Do("call UI Notification.OnClickDebug");
        Assert.Equal(0, Engine.ActiveScene);
        Host.Wait(1);
        Assert.True(GameHost.Find("Loading/jalvanexLogo").activeSelf);
        Boot();
        Assert.True(Shown("Start"));
        Assert.False(Shown("End"));
    }
}
