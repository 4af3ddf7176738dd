/*
 * Receives callbacks about payments, redeem codes, ads, comments and app version, logs them and
 * rebroadcasts most as ES_-prefixed events for other views. Numeric payloads are parsed from
 * strings before sending. It registers for no events and ignores any it is given, so it only
 * sends.
 */
using UnityEngine;
using UnityEngine.UI;

public class SDKInteractive : View
{
    public override string Name
    {
        get { return "V_SDKInteractive"; }
    }

    private void Start()
    {
        // Keeps this object alive across scene loads so the callbacks still have a receiver after
        // the scene changes.
        DontDestroyOnLoad(this.gameObject);
    }

    public void BuyDiams(string TempPayKey)
    {
        // int.Parse throws on text that is not a whole number, so the event is only sent for a
        // numeric key.
        int iKey = int.Parse(TempPayKey);
        SendEvent("ES_BuyDiams", iKey);
    }

    public void PayError()
    {
        Debug.Log("----------------------------PayError   :");
        SendEvent("ES_PayError", null);
    }

    /*兑换码方法*/
    public void GetRedeemCode(string resId)
    {
        Debug.Log("----------------------------GetResId   :" + resId);
        // Turns the resource id into an int before sending ES_RedeemCode, so handlers receive an
        // int rather than the string.
        int iKey = int.Parse(resId);
        SendEvent("ES_RedeemCode", iKey);
    }

    public void GetRedeemCodeErr(string str)
    {
        Debug.Log("----------------------------GetResIdErr  :" + str);
        SendEvent("ES_RedeemCodeErr", str);
    }
    /* 关闭方法 */
    public void OpenQuit()
    {
        Debug.Log("---------- OpenQuit");
        Application.Quit();
    }
    /*去除广告方法cpa*/
    public void ShowAdTip()
    {
        SendEvent("ES_RemoveadAds", null);
        Debug.Log("-----------ShowAdTip");
    }

    /* 评论 */
    public void ShowComment()
    {
        SendEvent("ES_ShowComment", null);
        Debug.Log("-----------Show good Comment");
    }
    public void CommentBack()
    {
        Debug.Log("-----------Comment Back ,good Comment Award  :");
        SendEvent("ES_CommentBack", null);
    }
    /* 支付不可显示界面 */
    public void PayClose()
    {
        Debug.Log("-------------Can not Pay");
        SendEvent("ES_PayClose", null);
    }

    /*关于我们 */
    public void OpenAboutUs()
    {
        Debug.Log("-------------Open About Us");
        SendEvent("ES_OpenAboutUs", null);
    }

    public void OpenShare()
    {
        Debug.Log("-------------ES_Open  Share");
        SendEvent("ES_OpenShare", null);
    }

    /// <summary>
    /// Only logs, with no event sent.
    /// </summary>
    public void ShowQQQun()
    {
        Debug.Log("------------------------show QQ qun");
    }
    /*视频广告接口返回值*/
    public void HasVideo(string sAresAdEventStr)
    {
        Debug.Log("----------------------------Has Video" + sAresAdEventStr);
        SendEvent("ES_HasVideo", sAresAdEventStr);
    }
    /// <summary>
    /// Only logs; unlike HasVideo, no event is sent for this callback.
    /// </summary>
    public void HasInterstitial(string sAresAdEventStr)
    {
        Debug.Log("----------------------------Has Interstitial" + sAresAdEventStr);
    }
    public void NoAwardAds(string sAresAdEventStr)
    {
        SendEvent("ES_NoAwardAds", sAresAdEventStr);
        Debug.Log("----------------------------No AwardAds" + sAresAdEventStr);
    }
    public void VideoBack(string sAresAdEventStr)
    {
        Debug.Log("----------------------------Video  Back   :" + sAresAdEventStr);
        // Sends no payload; the string received is only logged.
        SendEvent("ES_VideoBack", null);
    }
    /// <summary>
    /// Only logs the time; no event is sent.
    /// </summary>
    public void TimeBack(string time)
    {
        Debug.Log("-----TimeBack  :" + time);
    }
    /*版本号*/
    public void VersionName(string version)
    {
        SendEvent("ES_VersionName", version);
    }

    /// <summary>
    /// Left empty because this view reacts to no events; it only forwards callbacks.
    /// </summary>
    public override void RegisterEvents()
    {

    }

    public override void UnRegisterEvents()
    {

    }

    public override void HandleEvent(string eventName, object data)
    {

    }
}
