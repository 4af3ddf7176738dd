/*
 * Wraps PlayerPrefs keys for progress, scores, coins, roles, flags, timers and sign-in. It also
 * forwards calls such as pay, share, ads and vibration to the current Android activity. Each
 * getter supplies its own default: unset int keys read as 0, except S_Role, which reads 1, and
 * SoundSwitch, which reads 3 and so counts as on. Some boolean getters read true while their key
 * is 0, others while it is nonzero. Each native method is skipped off Android, and none returns a
 * value to its caller.
 */
using System;
using UnityEngine;


public static class Saver
{

    public static int GetProgress() { return PlayerPrefs.GetInt("S_GameProgress", 0); }

    public static void SetProgress(int index) { PlayerPrefs.SetInt("S_GameProgress", index); }

    public static int GetStartScore() { return PlayerPrefs.GetInt("StartScore", 0); }
    public static void SetStartScore(int num) { PlayerPrefs.SetInt("StartScore", num); }

    public static int GetHiScore() { return PlayerPrefs.GetInt("S_HiScore", 0); }
    public static void SetHiScore(int num) { PlayerPrefs.SetInt("S_HiScore", num); }

    public static int GetCoin() { return PlayerPrefs.GetInt("S_Coins", 0); }
    public static void SetCoin(int num) { PlayerPrefs.SetInt("S_Coins", num); }

    /// <summary>
    /// The default role is 1, the same id that GetRoleOwn treats as owned without a saved key.
    /// </summary>
    public static int GetRole() { return PlayerPrefs.GetInt("S_Role", 1); }

    public static void SetRole(int num) { PlayerPrefs.SetInt("S_Role", num); }

    /// <summary>
    /// 皮肤是否已拥有
    /// </summary>
    /// <param name="id">皮肤ID</param>
    /// <param name="name">皮肤名称</param>
    public static bool GetRoleOwn(int id, string name)
    {
        // Role 1 needs no stored key and counts as owned from the start.
        if (id == 1)
        {
            return true;
        }
        else
        {
            // The key joins id and name, so id 3 with name "Cat" reads Role_3_Cat. Any nonzero
            // stored value means owned.
            if (PlayerPrefs.GetInt("Role_" + id + "_" + name, 0) == 0)
                return false;
            else
                return true;
        }

    }

    /// <summary>
    /// 保存皮肤是否已拥有
    /// </summary>
    public static void SetRoleOwn(int id, string name)
    {
        // Only ever stores 1, and no method here clears it.
        PlayerPrefs.SetInt("Role_" + id + "_" + name, 1);
    }

    /// <summary>
    /// 得到拥有所有皮肤
    /// </summary>
    public static bool GetOwnAllRoles()
    {
        // Reads true only when a nonzero value is stored. SetOwnAllRole stores 1.
        if (PlayerPrefs.GetInt("S_OwnAllRoles", 0) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// 拥有所有皮肤
    /// </summary>
    public static void SetOwnAllRole()
    {
        PlayerPrefs.SetInt("S_OwnAllRoles", 1);
    }

    /// <summary>
    /// 是否复活
    /// </summary>
    public static bool GetIsResurrection()
    {
        // The result is inverted. The unset default of 0 gives true, and any nonzero value stored
        // through SetIsResurrection gives false.
        if (PlayerPrefs.GetInt("IsResurrection", 0) == 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Sets the is resurrection.
    /// </summary>
    /// <param name="num">0:可以复活 1:不可以复活</param>
    public static void SetIsResurrection(int num)
    {
        PlayerPrefs.SetInt("IsResurrection", num);
    }

    /* 登陆签到==================================================================*/
    /// <summary>
    /// Sets the timer.
    /// </summary>
    public static void SetTimer()
    {

        // Only day of month, hour, minute and second are stored, so month and year are not kept.
        // Each part is read from a separate DateTime.Now call.
        PlayerPrefs.SetInt("Timer_D", DateTime.Now.Day);
        PlayerPrefs.SetInt("Timer_H", DateTime.Now.Hour);
        PlayerPrefs.SetInt("Timer_M", DateTime.Now.Minute);
        PlayerPrefs.SetInt("Timer_S", DateTime.Now.Second);
    }

    /// <summary>
    /// Gets the timer.
    /// </summary>
    /// <returns>The timer.</returns>
    /// <param name="timeType">Time type D:天   H:小时   M:分钟   S:秒</param>
    public static int GetTimer(string timeType)
    {
        // Unset keys read as 0, and a type string other than D, H, M or S falls through to -1.
        switch (timeType)
        {
            case "D": return PlayerPrefs.GetInt("Timer_D");
            case "H": return PlayerPrefs.GetInt("Timer_H");
            case "M": return PlayerPrefs.GetInt("Timer_M");
            case "S": return PlayerPrefs.GetInt("Timer_S");
        }
        return -1;
    }

    /// <summary>
    /// Times the cycle.
    /// </summary>
    /// <returns>The cycle.</returns>
    /// <param name="time">Time.</param>
    public static string TimeCycle(long time)
    {
        // Formats seconds as hh:mm:ss, e.g. 3725 gives "01:02:05". Hours of three or more digits
        // are shown whole, so 360000 seconds gives "100:00:00".
        string str_hour = (time / 3600).ToString();
        // Minutes and seconds are each 0 to 59, so they have one or two digits. A single digit
        // gets a leading 0 from the branches below.
        string str_minute = (time % 3600 / 60).ToString();
        string str_second = (time % 60).ToString();

        // Hours are split into all digits but the last, then the last digit. 123 hours gives 12
        // and 3, printed as "123". A single-digit hour gets 0 in front.
        string str_time = string.Format("{0}{1}:{2}{3}:{4}{5}",
            str_hour.Length >= 2 ? int.Parse(str_hour.Substring(0, str_hour.Length - 1)) : 0,
            str_hour.Length >= 2 ? int.Parse(str_hour.Substring(str_hour.Length - 1, 1)) : int.Parse(str_hour.Substring(0, 1)),
            str_minute.Length == 2 ? int.Parse(str_minute.Substring(0, 1)) : 0,
            str_minute.Length == 2 ? int.Parse(str_minute.Substring(1, 1)) : int.Parse(str_minute.Substring(0, 1)),
            str_second.Length == 2 ? int.Parse(str_second.Substring(0, 1)) : 0,
            str_second.Length == 2 ? int.Parse(str_second.Substring(1, 1)) : int.Parse(str_second.Substring(0, 1))
        );

        return str_time;
    }

    /// <summary>
    /// 得到更新时间
    /// </summary>
    public static string GetUpdateTime()
    {
        // With no saved value, the default is Consts.initialTime turned into a string.
        return PlayerPrefs.GetString("FixedUndateTime", Consts.initialTime.ToString());
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    public static void SetUpdateTime(string time)
    {
        // Stored as a string, so any format the caller uses is kept as given.
        PlayerPrefs.SetString("FixedUndateTime", time);
    }

    /// <summary>
    /// 得到当前世界时间戳
    /// </summary>
    public static int GetNowTime()
    {
        // int.Parse throws if the seconds count is greater than int.MaxValue (2147483647).
        return int.Parse(GetTimeStamp());
    }

    public static string GetTimeStamp()
    {
        // Counts UTC seconds since the Unix epoch. Convert.ToInt64 rounds the fractional part to
        // the nearest whole number instead of cutting it off.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }


    /// <summary>
    /// 得到双倍金币时间
    /// </summary>
    public static string GetDoubleCoinTime()
    {
        // With no saved value, the default is Consts.initialTime turned into a string, the same as
        // GetUpdateTime.
        return PlayerPrefs.GetString("DoubleCoinTime", Consts.initialTime.ToString());
    }
    public static void SetDoubleCoinTime(string str) { PlayerPrefs.SetString("DoubleCoinTime", str); }

    /// <summary>
    /// 得到双倍金币是否开启
    /// </summary>
    public static bool GetDoubleCoinOpen()
    {
        // True only when a nonzero value has been stored.
        if (PlayerPrefs.GetInt("DoubleCoinOpen", 0) == 0)
            return false;
        else
            return true;
    }
    /// <summary>
    /// 设置双倍金币是否开启
    /// </summary>
    /// <param name="num"> 0:否  1:是 ;</param>
    public static void SetDoubleCoinOpen(int num) { PlayerPrefs.SetInt("DoubleCoinOpen", num); }

    /// <summary>
    /// 得到签到天数
    /// </summary>
    public static int GetSignIn() { return PlayerPrefs.GetInt("SignIn", 0); }
    /// <summary>
    /// 设置签到天数
    /// </summary>
    public static void SetSignIn(int num) { PlayerPrefs.SetInt("SignIn", num); }

    /// <summary>
    /// 24小时在线签到时间是否达到
    /// </summary>
    public static bool GetSignIsTime()
    {
        // True only when a nonzero value has been stored.
        if (PlayerPrefs.GetInt("SignIsTime", 0) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// 设置24小时在线签到时间是否达到
    /// </summary>
    /// <param name="num"> 0:否  1:是 ;</param>
    public static void SetSignIsTime(int num) { PlayerPrefs.SetInt("SignIsTime", num); }

    /// <summary>
    /// Es the first share.
    /// </summary>
    /// <returns><c>true</c>, if first share was ised, <c>false</c> otherwise.</returns>
    public static bool GetFirstShare()
    {
        // True while unset or 0, and false once any nonzero value is stored.
        return PlayerPrefs.GetInt("FirstShare", 0) == 0;
    }

    /// <summary>
    /// Ss the first share.
    /// </summary>
    /// <param name="num">Number.</param>
    public static void SetFirstShare(int num)
    {
        PlayerPrefs.SetInt("FirstShare", num);
    }

    /// <summary>
    /// 是否第一次购买
    /// </summary>
    /// <returns><c>true</c>, if 是否第一次购买 was gotded, <c>false</c> otherwise.</returns>
    public static bool GetFirstPay(int id)
    {
        // One key per id, so id 2 reads FirstPay2. The result is true until a nonzero value is
        // stored for that id.
        return PlayerPrefs.GetInt("FirstPay" + id, 0) == 0;
    }

    public static void SetFirstPay(int id, int num)
    {
        PlayerPrefs.SetInt("FirstPay" + id, num);
    }

    /// <summary>
    /// Gets the gift time.
    /// </summary>
    /// <returns>The gift time.</returns>
    public static int GetGiftTime() { return PlayerPrefs.GetInt("E_OnlineGift", 0); }
    /// <summary>
    /// Sets the gift time.
    /// </summary>
    /// <param name="num">Number.</param>
    public static void SetGiftTime(int num) { PlayerPrefs.SetInt("E_OnlineGift", num); }
    /// <summary>
    /// Returns 0 until a value is saved.
    /// </summary>
    public static int GetVideoTime() { return PlayerPrefs.GetInt("VideoTime", 0); }
    public static void SetVideoTime(int num) { PlayerPrefs.SetInt("VideoTime", num); }
    /// <summary>
    /// 得到设置音乐音效是否开启
    /// </summary>
    public static bool GetSoundOpen()
    {
        // The default of 3 is nonzero, so sound counts as on until 0 is stored.
        if (PlayerPrefs.GetInt("SoundSwitch", 3) == 0)
            return false;
        else
            return true;
    }
    /// <summary>
    /// 设置音乐音效是否开启
    /// </summary>
    /// <param name="num"> 0:否  1:是 ;</param>
    public static void SetSoundOpen(int num) { PlayerPrefs.SetInt("SoundSwitch", num); }

    /// <summary>
    /// 是否评论
    /// </summary>
    /// <returns><c>true</c>, if is postcomment was gotten, <c>false</c> otherwise.</returns>
    public static bool GetIsComment()
    {
        // True only once a nonzero value is stored.
        if (PlayerPrefs.GetInt("IsComment", 0) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Sets the is comment.
    /// </summary>
    /// <param name="num">0：可以评论，1：不可以.</param>
    public static void SetIsComment(int num)
    {
        PlayerPrefs.SetInt("IsComment", num);
    }

    public static void SetVibrator()
    {
        // Off Android the whole call is skipped.
        if (Application.platform == RuntimePlatform.Android)
        {
            // Every native helper below takes the running activity from
            // UnityPlayer.currentActivity before calling a method on it by name.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The activity class must define a method with this name that takes no arguments.
            jo.Call("SetVibrator");
        }
    }

    public static void DoRedeemCode(string key)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The key is passed as the only Java argument.
            jo.Call("GetRedeemCode", new object[] { key });
        }
    }

    public static void GetVersionName()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // This is a void call, so no version name comes back to the caller.
            jo.Call("GetVersionName");
        }
    }

    public static void IsCanPay()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // This is a void call, so no result comes back to the caller.
            jo.Call("IsCanPay");
        }
    }

    public static void DoPay(int price, string productId, string productName, string productDesc)
    {
        // The log line is written on every platform, before the Android check.
        Debug.Log("------------DoPay");
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("------------RuntimePlatform.Android");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Arguments go in this order: an int price, then product id, name and description as
            // strings. The Java method must accept that signature.
            jo.Call("DoPay", new object[] { price, productId, productName, productDesc });
        }
    }

    public static void StatisticsPay(double money, string productId, int number, double coin)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // money and coin are passed as doubles and number as an int, in this order.
            jo.Call("StatisticsPay", new object[] { money, productId, number, coin });
        }
    }

    public static void IsShowComment()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls the activity's IsShowComment method with no arguments.
            jo.Call("IsShowComment");
        }
    }

    public static void GotoMarket()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls the activity's GotoMarket method with no arguments.
            jo.Call("GotoMarket");
        }
    }

    public static void Share(string url)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The url is passed as the only Java argument.
            jo.Call("Share", new object[] { url });
        }
    }

    public static void ShowBanner(string sAresAdEventStr)
    {
        // The log line is written on every platform, before the Android check.
        Debug.Log("--------------ShowBanner");
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The event string is passed through unchanged.
            jo.Call("ShowBanner", new object[] { sAresAdEventStr });
        }

    }

    public static void CloseBanner()
    {
        Debug.Log("--------------CloseBanner");
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls CloseBanner on the activity with no arguments.
            jo.Call("CloseBanner");
        }
    }

    public static void IsShowAdTip()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The Java method called is AdShowAdTip, not IsShowAdTip.
            jo.Call("AdShowAdTip");
        }
    }

    public static void CheckHasAwardAds(string sAresAdEventStr)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The Java method called is HasAwardAds, with the event string as its only argument.
            jo.Call("HasAwardAds", new object[] { sAresAdEventStr });
        }
    }

    /// <summary>
    /// 显示视频广告
    /// </summary>
    /// <param name="sAresAdEventStr"></param>
    public static void ShowVideo(string sAresAdEventStr)
    {
        // Logs the event string on every platform before the Android check.
        Debug.Log("------------ShowVideo  " + sAresAdEventStr);
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowVideo", new object[] { sAresAdEventStr });
        }
    }

    public static void ShowInterstitial(string sAresAdEventStr)
    {
        Debug.Log("------------ShowInterstitial   :" + sAresAdEventStr);
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls ShowInterstitial on the activity with the event string.
            jo.Call("ShowInterstitial", new object[] { sAresAdEventStr });
        }
    }

    /// <summary>
    /// 关于我们
    /// </summary>
    public static void SwitchAboutUs()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls SwitchAboutUs on the activity with no arguments.
            jo.Call("SwitchAboutUs");
        }
    }

    public static void SwitchShare()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls SwitchShare on the activity with no arguments.
            jo.Call("SwitchShare");
        }
    }

    public static void GetTime()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // This is a void call, so no time value is returned to the caller.
            jo.Call("GetTime");
        }
    }


}
