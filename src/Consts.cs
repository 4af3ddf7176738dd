/*
 * Collects the shared names the program uses as compile-time constants, so every caller spells
 * them the same way. These include storage keys, model and view names, and event names for
 * commands, buttons, views, scene objects and the SDK, plus page names. Most values repeat their
 * constant's own name, but the page names are short lowercase words. Because these are const, C#
 * copies each value into the code that uses it at compile time, so changing a value needs that
 * code rebuilt too. initialTime is the only member that is not a string.
 */
using UnityEngine;

/// <summary>
/// 常量公共类.
/// </summary>
public static class Consts {
    //定义一个初始化的Unity秒
    public const long initialTime = 1514736000;

    //game model
    public const string S_GameProgress = "S_GameProgress";
    /// <summary>
    /// Each key in this group is matched by its text, so changing a value means earlier uses of the
    /// old text no longer match.
    /// </summary>
    public const string S_HiScore = "S_HiScore";
    public const string S_Coins = "S_Coins";
    public const string S_Role = "S_Role";
    public const string S_OwnAllRoles = "S_OwnAllRoles";

    /// <summary>
    /// This key has no prefix, unlike its neighbours, and its value is the same text as its name.
    /// </summary>
    public const string FixedUndateTime = "FixedUndateTime";

    /// <summary>
    /// This key uses the E_ prefix of the event names, though it sits among the game model keys.
    /// </summary>
    public const string E_OnlineGift = "E_OnlineGift";

    //models
    public const string M_GameModel = "M_GameModel";
    /// <summary>
    /// The M_ names and the V_ names below are separate strings, so a model and a view never share
    /// a name.
    /// </summary>
    public const string M_RoundModel = "M_RoundModel";

    //views
    public const string V_UIStart = "V_UIStart";
    public const string V_UIEnd = "V_UIEnd";
    public const string V_UIRun = "V_UIRun";
    public const string V_UIPause = "V_UIPause";
    public const string V_UIGift = "V_UIGift";
    public const string V_UIRole = "V_UIRole";
    public const string V_UIUnlock = "V_UIUnlock";
    public const string V_UISign = "V_UISign";
    public const string V_UIRank = "V_UIRank";
    public const string V_UISetting = "V_UISetting";
    public const string V_UILoading = "V_UILoading";
    public const string V_UICanvas = "V_UICanvas";
    public const string V_UIRedeemCode = "V_UIRedeemCode";
    public const string V_UIGoodComment = "V_UIGoodComment";

    /// <summary>
    /// This view name sits apart from the UI views but uses the same V_ prefix and follows the same
    /// rule that the value equals the name.
    /// </summary>
    public const string V_SDKInteractive = "V_SDKInteractive";

    public const string V_Spawner = "V_Spawner";
    public const string V_ItemMrg = "V_ItemMrg";
    public const string V_BG = "V_BG";

    //command events
    public const string E_StartUp = "E_StartUp";

    //Game
    public const string E_GameStart = "E_GameStart";
    /// <summary>
    /// Each game flow event has its own string, so E_Pause and E_Resume, or E_GameOver and E_End,
    /// can never match each other's handlers.
    /// </summary>
    public const string E_GameOver = "E_GameOver";
    public const string E_End = "E_End";
    public const string E_Restart = "E_Restart";
    public const string E_Pause = "E_Pause";
    public const string E_Resume = "E_Resume";

    public const string E_Role = "E_Role";
    public const string E_Shop = "E_Shop";
    public const string E_GetRole = "E_GetRole";
    public const string E_Unlock = "E_Unlock";
    public const string E_Sign = "E_Sign";
    public const string E_Setting = "E_Setting";
    public const string E_RedeemCode = "E_RedeemCode";
    public const string E_AboutUs = "E_AboutUs";
    public const string E_GoodComment = "E_GoodComment";
    public const string E_ShowLost = "E_ShowLost";
    public const string E_Rank = "E_Rank";

    //button events
    public const string EB_Share = "EB_Share";
    /// <summary>
    /// Button events share the EB_ prefix, which keeps them apart from the E_ events even where the
    /// words match, as EB_Rank and E_Rank do.
    /// </summary>
    public const string EB_Rank = "EB_Rank";
    public const string EB_NoAd = "EB_NoAd";
    public const string EB_Rate = "EB_Rate";
    public const string EB_Gift = "EB_Gift";
    public const string EB_Video = "EB_Video";
    public const string EB_Restore = "EB_Restore";
    public const string EB_RoleClose = "EB_RoleClose";
    public const string EB_ShopClose = "EB_ShopClose";
    public const string EB_Sound = "EB_Sound";
    public const string EB_Magnet = "EB_Magnet";

    /// <summary>
    /// These differ from EV_UpdateScore and EV_UpdateCoin below only by prefix, so code keyed on
    /// one set never receives the other.
    /// </summary>
    public const string E_UpdateScore = "E_UpdateScore";
    public const string E_UpdateCoin = "E_UpdateCoin";
    public const string E_TipsAnim = "E_TipsAnim";
    public const string E_EnergyAnim = "E_EnergyAnim";
    public const string E_SignTipsClose = "E_SignTipsClose";
    public const string E_Perfect = "E_Perfect";
    public const string E_ShowTrialBtn = "E_ShowTrialBtn";
    public const string E_ShareAward = "E_ShareAward";
    public const string E_ShareAwardPlane = "E_ShareAwardPlane";
    public const string E_FreeTrial = "E_FreeTrial";

    //view events
    public const string EV_UpdateScore = "EV_UpdateScore";
    public const string EV_UpdateCoin = "EV_UpdateCoin";
    public const string EV_UpdateRole = "EV_UpdateRole";

    /// <summary>
    /// These three view events carry no shared suffix with the E_Unlock command; only the exact
    /// string links a sender to a receiver.
    /// </summary>
    public const string EV_NoMoney = "EV_NoMoney";
    public const string EV_Unlock = "EV_Unlock";
    public const string EV_UnlockGet = "EV_UnlockGet";

    public const string EV_Item = "Ev_Item";
    public const string EV_Background = "EV_Background";

    //monobehavior events

    public const string E_EnterScene = "E_EnterScene";
    /// <summary>
    /// E_EnterScene and E_ExitScene form a pair with separate values, so each side must use the
    /// matching constant.
    /// </summary>
    public const string E_ExitScene = "E_ExitScene";

    public const string E_SpawnBlock = "E_SpawnBlock";
    public const string E_SpawnCoin = "E_SpawnCoin";
    public const string E_SpawnTarget = "E_SpawnTarget";

    /// <summary>
    /// EM_Item and EM_Background match EV_Item and EV_Background in wording, but the prefix makes
    /// them different strings.
    /// </summary>
    public const string EM_Item = "EM_Item";
    public const string EM_Background = "EM_Background";

    //传给SDK的事件


    public const string ES_VersionName = "ES_VersionName";

    //SDK
    public const string ES_PayClose = "ES_PayClose";
    /// <summary>
    /// Each SDK name below is its own string, so a pay result and a pay error are told apart only
    /// by which constant is used.
    /// </summary>
    public const string ES_RemoveadAds = "ES_RemoveadAds";
    public const string ES_BuyDiams = "ES_BuyDiams";
    public const string ES_PayError = "ES_PayError";


    public const string ES_RedeemCode = "ES_RedeemCode";//SDK发送兑换码兑换请求
    public const string ES_RedeemCodeErr = "ES_RedeemCodeErr";
    public const string ES_ShowComment = "ES_ShowComment";
    public const string ES_CommentBack = "ES_CommentBack";
    public const string ES_IsComment = "ES_IsComment"; //好评返回是否获得钻石

    /// <summary>
    /// 指示是否有视频
    /// </summary>
    public const string ES_HasVideo = "ES_HasVideo";
    public const string ES_NoAwardAds = "ES_NoAwardAds"; //没有奖励视频时候调用

    /// <summary>
    /// This is paired in wording with ES_HasVideo and ES_NoAwardAds, but each is a separate value
    /// that must be matched exactly.
    /// </summary>
    public const string ES_VideoBack = "ES_VideoBack";

    public const string ES_OpenAboutUs = "ES_OpenAboutUs";
    public const string ES_OpenShare = "ES_OpenShare";

    public const string ES_TimeBack = "ES_TimeBack";

    /// <summary>
    /// Page names break the pattern above: their values are lowercase words, not copies of the
    /// constant names.
    /// </summary>
    public const string PAGE_HOME = "home";
    public const string PAGE_MAIN = "main";
    public const string PAGE_PAUSE = "pause";

    public const string PAGE_EXIT = "exit";

    /// <summary>
    /// 成功结算页
    /// </summary>
    public const string PAGE_SUCCESS = "success";

    /// <summary>
    /// 失败结算页
    /// </summary>
    public const string PAGE_FAIL = "failed";

    /// <summary>
    /// The failure page above uses the text failed, not fail, so any code comparing page text must
    /// use PAGE_FAIL.
    /// </summary>
    public const string PAGE_GIFT = "gift";
    public const string PAGE_SIGNIN = "signin";
    /// <summary>
    /// The name keeps a lowercase suffix, but the value is plain restart, like the other page
    /// words.
    /// </summary>
    public const string PAGE_restart = "restart";

    /// <summary>
    /// 免费试玩
    /// </summary>
    public const string PAGE_FREE = "free";

    /// <summary>
    /// The value is the single word noaction, with no separator.
    /// </summary>
    public const string PAGE_NOACTION = "noaction";
}
