/*
 * Runs a timed gift button that can be claimed up to five times, with the claim count and next
 * unlock time persisted across sessions. Start loads both values, and FixedUpdate compares the
 * unlock time with the Game timer each step to show a countdown or enable the button with a pulse.
 * An "EB_Gift" event claims the gift, pays the coins for the current claim index and sets the next
 * unlock time. "E_End" replays the button's pop-in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGift : View
{
    public Text texGiftTime;
    public Text texGiftNum;
    public Image imgBtnGift;
    public Sprite img_coins;
    private int getGiftNum;
    private int giftTime;
    /// <summary>
    /// Makes FixedUpdate enable the button and start the pulse only once per unlock; GetGift resets
    /// it.
    /// </summary>
    private bool CanGet;
    private Animation anim;
    /// <summary>
    /// Wait in seconds before each claim, indexed by claims already made. Index 0 is never read,
    /// because the first unlock time comes from Saver.GetGiftTime.
    /// </summary>
    int[] getGiftTime = new int[] { 60, 120, 180, 300, 600 };
    /// <summary>
    /// Coins paid per claim, indexed by claims made before it: the first claim pays 20 and the
    /// fifth pays 80.
    /// </summary>
    int[] getGiftAward = new int[] { 20, 30, 40, 50, 80 };
    public override string Name
    {
        get
        {
            return "V_UIGift";
        }
    }
    void Start()
    {
        getGiftNum = PlayerPrefs.GetInt("GetGiftNum");
        giftTime = Saver.GetGiftTime();
        texGiftNum.text = (5 - getGiftNum).ToString();
    }
    void FixedUpdate()
    {
        if (getGiftNum >= 5)
        {
            imgBtnGift.gameObject.SetActive(false);
            texGiftTime.gameObject.SetActive(false);
            return;
        }
        imgBtnGift.gameObject.SetActive(true);
        texGiftTime.gameObject.SetActive(true);
        var date = giftTime - Singleton<Game>.Instance.Timer.GameTime;
        if (date > 0)
        {
            imgBtnGift.GetComponent<Button>().enabled = false;
            texGiftTime.text = Saver.TimeCycle(date);
        }
        else
        {
            if (CanGet == false)
            {
                imgBtnGift.GetComponent<Button>().enabled = true;
                CanGet = true;
                texGiftTime.text = string.Empty;
                imgBtnGift.rectTransform.localScale = Vector2.one;
                imgBtnGift.rectTransform.DOScale(new Vector2(1.15f, 1.15f), 0.3f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f);
            }
        }
    }

    void ShowGift()
    {
        if (getGiftNum >= 5)
        {
            return;
        }
        imgBtnGift.rectTransform.localScale = Vector2.zero;
        imgBtnGift.rectTransform.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f);
    }
    void GetGift()
    {
        // Expects getGiftNum below 5, because both arrays hold five entries.
        var award = getGiftAward[getGiftNum];
        GetResAnimArgs getResAnim = new GetResAnimArgs();
        getResAnim.resCount = award.ToString();
        getResAnim.img_resIcon = Resources.Load("Res/img_coin", typeof(Sprite)) as Sprite;
        SendEvent("E_TipsAnim", getResAnim);

        ScoreArgs scoreArgs = new ScoreArgs();
        scoreArgs.CoinChanged = award;
        SendEvent("E_UpdateCoin", scoreArgs);
        Saver.SetCoin(Saver.GetCoin() + award);
        getGiftNum++;
        texGiftNum.text = (5 - getGiftNum).ToString();
        PlayerPrefs.SetInt("GetGiftNum", getGiftNum);
        CanGet = false;
        if (getGiftNum < 5)
        {
            // For example, after the first claim getGiftNum is 1, so the next gift unlocks 120
            // seconds from now and pays 30.
            giftTime = getGiftTime[getGiftNum] + (int)Singleton<Game>.Instance.Timer.GameTime;
            Saver.SetGiftTime(giftTime);
        }
        // Stops the unlock pulse; the button's scale is reset to one the next time it unlocks.
        imgBtnGift.rectTransform.DOKill();
    }
    #region MVC
    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_End");
        AttentionEvents.Remove("EB_Gift");
    }
    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_End");
        AttentionEvents.Add("EB_Gift");
    }
    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "E_End":
                ShowGift();
                break;
            case "EB_Gift":
                GetGift();
                break;
        }
    }
    #endregion
}
