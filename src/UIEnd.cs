/*
 * Drives the end-of-round screen: an "E_End" event fills in the score and coin texts and calls
 * Show, which plays the entrance tweens and asks Saver which optional buttons (comment, share,
 * reward video) to offer. Saver answers later through "ES_" events handled in HandleEvent, which
 * reveal those buttons. Each video button stores an AdsType on the Game singleton before calling
 * Saver.ShowVideo, and the "ES_VideoBack" handler reads that value back to choose the reward. The
 * video reward's remaining count and cooldown end time persist in PlayerPrefs, are reloaded on
 * each Show, and are checked every frame in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIEnd : View
{
	public GameObject box;
	public Transform transCoin;
	public Text texScore;
	public Text texHiScore;
	public Text texCoin;

	public Image imgBtnRestart;
	public Image imgBtnContinue;
	public Transform transGift;
	public Image imgBtnVideo;
    public Image imgBtnSounde;

	public Image imgBtnShare;
	public Image imgBtnComment;

    public Image imgBtnRank;

	public Image imgBtnNoAd;
	public GameObject SignTips;
	public GameObject ShareTips;
	public GameObject doubleCoins;
	public Text txt_CountDown;
	public Text txt_videoNum;
	public Text txt_videoTime;
	public Image mask;
	/// <summary>
	/// Rewarded videos already claimed; the video button is hidden from 5 on, and the label shows 5
	/// minus this value.
	/// </summary>
	private int videoNum;

    /// <summary>
    /// GameTime at which the next video reward is allowed; GetVideoAward sets it 60 seconds ahead.
    /// </summary>
    private long videoTime;

	/// <summary>
	/// Set when sharing starts from this screen, so "E_ShareAward" only grants the reward for a
	/// share begun here.
	/// </summary>
	private bool isOnShareBtn;
	private bool IsShakeVideo;//视频图标是否开启动画

    public void OnClickRestart()
	{
		// Both values are cleared so the new run starts from zero without the revive state that
		// the Revive video callback sets.
		Saver.SetStartScore(0);
		Saver.SetIsResurrection(0);
		SendEvent("E_Restart");
	}
	public void OnClickRevive()
	{

		// ES_VideoBack reads this value to decide the reward, so it must be set before the video
		// is requested.
		Singleton<Game>.Instance.adsType = AdsType.Revive;
		Saver.ShowVideo("restart");
	}
	public void OnClickVideoAward()
	{
		// The cooldown is still running while videoTime lies in the future; for example, with
		// GameTime 1000 and videoTime 1040, 40 seconds remain and only the tip is shown.
		if (videoTime - Singleton<Game>.Instance.Timer.GameTime > 0) {
			GetResAnimArgs getResAnim = new GetResAnimArgs();
			getResAnim.tipsInfo = "请求过于频繁，请稍后再试！";
			SendEvent("E_TipsAnim",getResAnim);
		} else {			
			Singleton<Game>.Instance.adsType = AdsType.Award;
			Saver.ShowVideo("restart");
		}
	}
	public void OnClickTrial()
	{
		Singleton<Game>.Instance.adsType = AdsType.Trial;
		Saver.ShowVideo("restart");
	}
	public void OnClickShare()
	{
		Saver.Share("节奏旋涡");
		Debug.Log("Share   CubeA:");
		isOnShareBtn = true;
	}

		public void OnClickRank()
		{
		SendEvent("E_Rank");
		}


    public override string Name
    {
        get
        {
            return "V_UIEnd";
        }
    }

    //业务逻辑
    public void Show()
	{
		gameObject.SetActive(true);
		// Reloaded on every Show so the count and cooldown carry over from earlier rounds and
		// sessions; a missing "VideoCountDown" key falls back to Consts.initialTime.
		videoNum = PlayerPrefs.GetInt("GetVideoNum");
        videoTime = long.Parse(PlayerPrefs.GetString("VideoCountDown", Consts.initialTime.ToString()));
        // Comment and share start hidden; they reappear only if Saver answers with
        // "ES_ShowComment" or "ES_OpenShare".
        imgBtnComment.gameObject.SetActive(false);
		imgBtnShare.gameObject.SetActive(false);
		// Cleared here and set back to 1 only when an "ES_HasVideo" reply for "restart" arrives.
		PlayerPrefs.SetInt("IsShowTrialBtn", 0);
		Saver.CheckHasAwardAds("restart");
		Saver.SwitchShare();
		Saver.ShowBanner("main");
        if (!Saver.GetIsComment())
        {
            Saver.IsShowComment();
        }

        //动画
        var delayParam = 0.5f;
		var initDelay = 0.1f;
		var uiEase = Ease.OutBack;

		// From() tweens from alpha 0 to the mask's current alpha, so the mask fades in over half a
		// second.
		mask.DOFade(0.0f, 0.5f).From();
		//按钮
		for (int i = 0; i < box.transform.childCount; i++) {
			box.transform.GetChild (i).localScale = Vector2.one;
		}
		gameObject.SetActive(true);
		for (int i = 0; i < box.transform.childCount; i++) {	
			// The pop-ins are staggered by 0.1 s per child, so child 3 starts at 0.3 s.
			box.transform.GetChild(i).DOScale(new Vector2(0, 0), 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.1f*i);
		}
		// With initDelay 0.1 the gift pops in after 0.6 s, following the first button pops.
		transGift.DOScale(Vector2.zero, delayParam).From().SetEase(uiEase).SetDelay(6*initDelay);
		imgBtnRestart.rectTransform.DOScale(Vector2.zero, delayParam).From().SetEase(uiEase);
		//签到Tips动画
		if (Saver.GetSignIsTime()) {
			SignTips.SetActive(true);
			// Killing the running tween and resetting the scale first keeps repeated Shows from
			// stacking loops that pulse from an already enlarged scale.
			imgBtnNoAd.rectTransform.DOKill();
			imgBtnNoAd.rectTransform.localScale = Vector2.one;
			imgBtnNoAd.rectTransform.DOScale(new Vector2(1.15f, 1.15f), 0.3f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f);
		} else {
			SignTips.SetActive(false);			
		}
	}

	/// <summary>
	/// Called only from the "ES_VideoBack" handler when adsType is Award. It grants 100 coins,
	/// starts a 60-second cooldown and persists the new count and end time.
	/// </summary>
	void GetVideoAward()
	{
        // Clearing this lets Update start the pulse again once the new cooldown ends.
        IsShakeVideo = false;
        videoTime = Singleton<Game>.Instance.Timer.GameTime + 60;
        PlayerPrefs.SetString("VideoCountDown", videoTime.ToString());
        imgBtnVideo.rectTransform.localScale = Vector2.one;
        imgBtnVideo.rectTransform.DOKill();
		GetResAnimArgs getResAnim = new GetResAnimArgs();
		getResAnim.resCount = 100.ToString();
		getResAnim.img_resIcon =  Resources.Load("Res/img_coin",typeof(Sprite)) as Sprite;
		SendEvent("E_TipsAnim",getResAnim);
		ScoreArgs scoreArgs = new ScoreArgs ();
		scoreArgs.CoinChanged = 100;
		SendEvent("E_UpdateCoin", scoreArgs);
		// The tip and coin events show the change, while the saved total is raised here; for
		// example, 250 becomes 350.
		Saver.SetCoin (Saver.GetCoin () + 100);
		videoNum++;
		// For example, videoNum going from 2 to 3 makes the label read 2.
		txt_videoNum.text = (5 - videoNum).ToString();
		PlayerPrefs.SetInt("GetVideoNum",videoNum);
	}
	//倒计时
	private void Update()
	{
		if (Saver.GetDoubleCoinOpen()) {
			doubleCoins.SetActive(true);
			// The label is refreshed every frame from the Timer's remaining double-coin time while
			// Saver reports the bonus as open.
			var spareTime = Singleton<Game>.Instance.Timer.DoubleCoinsCountDown;
			txt_CountDown.text = Saver.TimeCycle(spareTime);
		}else{
			doubleCoins.SetActive(false);
		}
		//视频按钮判断多少秒出现
		if (videoNum >= 5) {
			imgBtnVideo.gameObject.SetActive(false);
		} else {
            if (videoTime - Singleton<Game>.Instance.Timer.GameTime > 0)
			{
			} else {
				// IsShakeVideo makes the endless pulse start once per cooldown instead of adding a
				// new tween every frame.
				if (!IsShakeVideo) {
					IsShakeVideo = true;
					ShakeVideo ();
				}		
			}
		}
	}

	void ShakeVideo()//摇晃摇晃
	{
        imgBtnVideo.rectTransform.localScale = Vector2.one;
        // Loops forever between scale 1 and 1.15 after a 1.5 s delay, until GetVideoAward kills
        // it.
        imgBtnVideo.rectTransform.DOScale(new Vector2(1.15f, 1.15f), 0.3f).SetLoops(-1, LoopType.Yoyo).SetDelay(1.5f);
	}

    /// <summary>
    /// Runs when Saver reports a video for "restart". It pops in the video button while fewer than
    /// 5 rewards are claimed, and shows the continue button only while the resurrection flag is
    /// set.
    /// </summary>
    void IsShowVideoBtn()
    {
        if (videoNum < 5)
        {
            imgBtnVideo.gameObject.SetActive(true);
            imgBtnVideo.rectTransform.DOScale(Vector2.zero, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.5f);
            txt_videoNum.text = (5 - videoNum).ToString();
        }
        else
        {
            imgBtnVideo.gameObject.SetActive(false);
        }
        // OnClickRestart clears this flag and the Revive video callback sets it before restarting.
        if (Saver.GetIsResurrection())
        {
            imgBtnContinue.gameObject.SetActive(true);
            imgBtnContinue.rectTransform.DOScale(Vector2.zero, 0.5f).From().SetEase(Ease.OutBack);
        }
        else
        {
            imgBtnContinue.gameObject.SetActive(false);
        }
    }

    public void Hide()
	{
		gameObject.SetActive(false);
	}
	public void UpdateScore(int score, int hiScore)
	{
		texScore.text = score.ToString();
		texHiScore.text = "最高分:" + hiScore.ToString();
	}
	public void UpdateCoin(int c)
	{
		texCoin.text = c.ToString();
	}
	void ScaleUpCoin()
	{
		// Completing any running pulse first brings the coin back to its base scale, so rapid
		// updates don't start from an enlarged scale.
		DOTween.Complete(transCoin);
		// Two yoyo loops grow to 1.15 and shrink back, 0.24 s in total.
		transCoin.DOScale(new Vector2(1.15f, 1.15f), 0.12f).SetLoops(2, LoopType.Yoyo);
	}


	#region MVC

	/// <summary>
	/// Must remove exactly the names RegisterEvents adds; a new event needs an entry in both lists
	/// and a case in HandleEvent.
	/// </summary>
	public override void UnRegisterEvents()
	{
        AttentionEvents.Remove("EV_UpdateCoin");
        AttentionEvents.Remove("E_End");
        AttentionEvents.Remove("EV_NoMoney");
		AttentionEvents.Remove("E_SignTipsClose");
		AttentionEvents.Remove("ES_IsComment");
		AttentionEvents.Remove("E_EnergyAnim");
        AttentionEvents.Remove("ES_ShowComment");

        AttentionEvents.Remove("ES_CommentBack");
        AttentionEvents.Remove("ES_HasVideo");
        AttentionEvents.Remove("ES_VideoBack");
        AttentionEvents.Remove("ES_NoAwardAds");

        AttentionEvents.Remove("ES_OpenShare");
        AttentionEvents.Remove("E_ShareAward");
	}
	public override void RegisterEvents()
	{
        AttentionEvents.Add("EV_UpdateCoin");
        AttentionEvents.Add("E_End");
        AttentionEvents.Add("EV_NoMoney");
		AttentionEvents.Add("E_SignTipsClose");
		AttentionEvents.Add("ES_IsComment");
		AttentionEvents.Add("E_EnergyAnim");
        AttentionEvents.Add("ES_ShowComment");

        AttentionEvents.Add("ES_CommentBack");
        AttentionEvents.Add("ES_HasVideo");
        AttentionEvents.Add("ES_VideoBack");
        AttentionEvents.Add("ES_NoAwardAds");

        AttentionEvents.Add("ES_OpenShare");
        AttentionEvents.Add("E_ShareAward");
    }
	public override void HandleEvent(string eventName, object data)
	{
		switch (eventName)
		{
		case "E_End":
			// data must be a ScoreArgs here; the texts are filled in before Show runs the entrance
			// animation.
			ScoreArgs score = (ScoreArgs)data;
			UpdateCoin(score.TotalCoins);
			UpdateScore(score.Score, score.HiScore);
			Show();
			break;
			case "EV_UpdateCoin":
			ScoreArgs scoreArgs2 = (ScoreArgs)data;
			UpdateCoin(scoreArgs2.TotalCoins);
			ScaleUpCoin();
			break;
		case "EV_NoMoney":
			ScaleUpCoin();
			break;
		case "E_SignTipsClose":
			SignTips.SetActive(false);
			imgBtnNoAd.rectTransform.DOKill();
			imgBtnNoAd.rectTransform.localScale = Vector2.one;
			break;
		case "ES_IsComment":
            imgBtnComment.gameObject.SetActive(false);
			imgBtnComment.rectTransform.DOKill();
			imgBtnComment.rectTransform.localScale = Vector2.one;
			break;
		case "E_EnergyAnim":
			doubleCoins.SetActive(true);
			doubleCoins.transform.DOScale(Vector2.zero, 0.2f).From().SetEase(Ease.OutBack).SetDelay(0.2f);
			break;
		case "ES_ShowComment":
                imgBtnComment.gameObject.SetActive(true);
               imgBtnComment.rectTransform.DOKill();
               imgBtnComment.rectTransform.localScale = Vector2.one;
               imgBtnComment.rectTransform.DOScale(new Vector2(1.15f, 1.15f), 0.3f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f);
			break;
            case "ES_OpenShare":
                imgBtnShare.gameObject.SetActive(true);
                if (Saver.GetFirstShare())
                {
                    ShareTips.SetActive(true);
                    imgBtnShare.rectTransform.DOKill();
                    imgBtnShare.rectTransform.localScale = Vector2.one;
                    imgBtnShare.rectTransform.DOScale(new Vector2(1.15f, 1.15f), 0.3f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f);
                }
                else
                {
                    ShareTips.SetActive(false);
                }
                break;
            case "ES_CommentBack":
                Debug.Log("---------------------good Comment Award  :");
                SendEvent("E_GoodComment");
                // Sets the comment state to 3; Show only asks Saver about comments while
                // GetIsComment is false.
                Saver.SetIsComment(3);
                imgBtnComment.gameObject.SetActive(false);
                // The reward is one hour of double coins, 3600 seconds.
                int time = 60 * 60;
                SendEvent("E_EnergyAnim", time);
                if (Saver.GetDoubleCoinOpen())
                {
                    // The stored value is an end time in GameTime seconds; for example, "5000"
                    // becomes "8600". When the bonus is closed, it opens with GameTime plus 3600.
                    int newtime = int.Parse(Saver.GetDoubleCoinTime()) + time;
                    Saver.SetDoubleCoinTime(newtime.ToString());
                    Debug.Log("增加双倍时间");
                }
                else
                {
                    Saver.SetDoubleCoinOpen(1);
                    Saver.SetDoubleCoinTime((Singleton<Game>.Instance.Timer.GameTime + time).ToString());
                    Debug.Log("开启双倍时间");
                }
                break;
            case "ES_HasVideo":
                string awardStr = data.ToString();
                // Replies for other placements are ignored, so only the "restart" video request
                // made in Show reveals buttons.
                if (awardStr != "restart")
                {
                    return;
                }
                else
                {
                    PlayerPrefs.SetInt("IsShowTrialBtn", 1);
                    IsShowVideoBtn();
                }
                break;
            case "ES_VideoBack":
                // Dispatches on the AdsType stored by the click handler that requested the video;
                // SignIn results belong elsewhere and are ignored.
                if (Singleton<Game>.Instance.adsType == AdsType.SignIn)
                {
                    return;
                }
                else if (Singleton<Game>.Instance.adsType == AdsType.Award)
                {
                    GetVideoAward();
                }
                else if (Singleton<Game>.Instance.adsType == AdsType.Revive)
                {
                    Saver.SetIsResurrection(1);
                    SendEvent("E_Restart");
                }
                else if (Singleton<Game>.Instance.adsType == AdsType.Trial)
                {
                    SendEvent("E_FreeTrial");
                }
			break;
            case "E_ShareAward":
                // data must be a boxed int; 0 clears the share flag and grants nothing.
                int shareBack = (int)data;
                if (shareBack == 0)
                {
                    isOnShareBtn = false;
                    break;
                }
                // A nonzero result counts only if sharing started from this screen and
                // Saver.GetFirstShare() is true. The pulse and tips then stop, and
                // "E_ShareAwardPlane" is sent.
                if (isOnShareBtn && Saver.GetFirstShare())
                {
                    isOnShareBtn = false;
                    Saver.SetFirstShare(1);
                    ShareTips.SetActive(false);
                    imgBtnShare.rectTransform.DOKill();
                    imgBtnShare.rectTransform.localScale = Vector2.one;

                    SendEvent("E_ShareAwardPlane");
                }
                break;
		}
	}
	#endregion
}
