/*
 * Runs the daily sign-in panel, with rewards defined for days 1 to 7. LoadingSign marks the slots
 * already claimed according to Saver.GetSignIn and, when Saver says a sign is due, enables the
 * next slot's button. Claiming calls GetSignOk, which picks that day's coin and magnet amounts,
 * records the claim and plays the rewards in a coroutine on Game. A rewarded video allows a double
 * claim: ES_HasVideo reveals the free button, DoubleGetSign plays the video, and ES_VideoBack
 * claims the same day with count 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Sign handles the front end.
/// </summary>
public class UISign : View
{
    public GameObject box;
    public Button[] btn_Sign;
    public Button[] btn_Free;
    public GameObject[] img_SignsOk;
    public Sprite[] img_icon;

    /// <summary>
    /// Holds the number of days already signed, which is also the index of the next slot; after a
    /// claim for day d it holds d.
    /// </summary>
    int m_day;
    /// <summary>
    /// Define the next time.
    /// </summary>
    private long updateTime;

    /// <summary>
    /// Get the sign immediately.
    /// </summary>
    public void DoubleGetSign()
    {
        Game.Instance.adsType = AdsType.SignIn;
        Saver.ShowVideo("signin");
    }
    /// <summary>
    /// Register event.
    /// </summary>
    public override string Name
    {
        get { return "V_UISign"; }
    }

    /// <summary>
    /// loading sign in.
    /// </summary>
	private void LoadingSign()
    {
		updateTime = long.Parse(Saver.GetUpdateTime());

        m_day = Saver.GetSignIn();

        for (int i = 0; i < btn_Sign.Length; i++)
        {
            int tmp = i + 1;
            // Slot i counts as claimed when i < m_day; for example, m_day 2 marks slots 0 and 1
            // and makes slot 2 the candidate.
            if (m_day <= i)
            {
                img_SignsOk[i].SetActive(false);
                btn_Sign[i].gameObject.SetActive(false);
                btn_Free[i].gameObject.SetActive(false);
                // Only the next slot gets a live button, and only while Saver reports a sign is
                // due; the availability of the reward video is queried here too.
                if (m_day == i && Saver.GetSignIsTime())
                {
                    Saver.CheckHasAwardAds("signin");
                    btn_Sign[i].gameObject.SetActive(true);
                    btn_Sign[i].onClick.RemoveAllListeners();
                    // tmp is i + 1, so slot 2 claims day 3 at single count.
                    btn_Sign[i].onClick.AddListener(() => GetSignOk(tmp, 1));
                    img_SignsOk[i].SetActive(false);
                }
            }
            else
            {
                img_SignsOk[i].SetActive(true);
                btn_Sign[i].gameObject.SetActive(false);
                btn_Free[i].gameObject.SetActive(false);
            }
        }
    }

    //On-line collection, sign data landing, whether there is an award.
    public void GetSignOk(int day, int count)
    {
        // day is 1-based, so storing it makes m_day the new signed count.
        m_day = day;
        Game.Instance.Sound.PlaySFX("eat");

        int coinNum = 0;
        int magnetNum = 0;
#region coinNum and magnetNum by day 
        // Day 3 at count 1 gives 100 coins, and day 4 at count 2 gives 600 coins and 3600 magnet
        // time. Days outside 1 to 7 give nothing.
        switch (m_day)
        {
            case 1:
                {
                    magnetNum = 600 * count;
                    break;

                }
            case 2:
            case 3:
                {
                    coinNum = 100 *  count;
                    break;

                }
            case 4:
                {
                    coinNum = 300 * count;
                    magnetNum = 1800 * count;
                    break;
                }
            case 5:
            case 6:
                {
                    coinNum = 200 * count;
                    break;
                }
            case 7:
                {
                    coinNum = 300 * count;
                    magnetNum = 3600 * count;
                    break;
                }
        }
        #endregion
        // Runs on Game, so closing the panel does not stop the reward.
        Game.Instance.StartCoroutine(PlayAnim(coinNum, magnetNum));
        // The next sign.
        img_SignsOk[m_day - 1].SetActive(true);
        btn_Sign[m_day - 1].gameObject.SetActive(false);
        btn_Free[m_day - 1].gameObject.SetActive(false);
        // Saving the count and clearing the sign flag stops LoadingSign from offering another
        // claim until Saver flags a sign as due again.
        Saver.SetSignIn(m_day);
        Saver.SetSignIsTime(0);
        SendEvent("E_SignTipsClose", null);
    }

    private IEnumerator PlayAnim(int coinNum, int magnetNum)
    {
        // Coins are credited first, and the magnet time follows 1.2 s later, so the two animations
        // play in turn.
        yield return new WaitForSeconds(0.01f);

        if (coinNum > 0)
        {
            GetResAnimArgs arg = new GetResAnimArgs();
            arg.resCount = coinNum.ToString();
            arg.img_resIcon = Resources.Load("Res/img_coin", typeof(Sprite)) as Sprite;
            SendEvent("E_TipsAnim", arg);

            ScoreArgs scoreArg = new ScoreArgs();
            scoreArg.CoinChanged = coinNum;
            SendEvent("E_UpdateCoin", scoreArg);
            Saver.SetCoin(Saver.GetCoin() + coinNum);
        }

        yield return new WaitForSeconds(1.2f);
        if (magnetNum > 0)
        {

            SendEvent("E_EnergyAnim", magnetNum);
            // This uses the same double-coin time rule as the shop: extend the running end point,
            // or start one from the current GameTime.
            if (Saver.GetDoubleCoinOpen())
            {
                Saver.SetDoubleCoinTime((int.Parse(Saver.GetDoubleCoinTime()) + magnetNum).ToString());
                Debug.Log("增加双倍时间");
            }
            else
            {
                Saver.SetDoubleCoinOpen(1);
                Saver.SetDoubleCoinTime((Game.Instance.Timer.GameTime + magnetNum).ToString());
                Debug.Log("开启双倍时间");
            }
        }
    }

    /// <summary>
    /// Show pattern.
    /// </summary>
    private void Show()
    {
        // Scales are reset first because Hide leaves the children at zero, and the From tweens end
        // at the current scale.
        for (int i = 0; i < box.transform.childCount; i++)
        {
            box.transform.GetChild(i).localScale = Vector2.one;
        }
        gameObject.SetActive(true);

        for (int j = 0; j < box.transform.childCount; j++)
        {
            box.transform.GetChild(j).DOScale(new Vector2(0, 0), 0.4f)
            .From()
            .SetEase(Ease.OutBack)
            .SetDelay(0.1f * j);
        }

        LoadingSign();
    }
    /// <summary>
    /// Hide mode.
    /// </summary>
    private void Hide()
    {
        // The wait before deactivating is the sum of the staggers of 0.04 × i per child; three
        // children give 0 + 0.04 + 0.08 = 0.12 s.
        float dur = 0;
        for (int i = 0; i < box.transform.childCount; i++)
        {
            float interval = 0.04f * i;
            dur += interval;
            box.transform.GetChild(i).DOScale(new Vector2(0, 0), 0.4f)
                    .SetEase(Ease.InBack)
                    .SetDelay(interval);
        }
        StartCoroutine(IEEndHide(dur));
    }

    private IEnumerator IEEndHide(float dur)
    {
        yield return new WaitForSeconds(dur);
        gameObject.SetActive(false);
    }

    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_Sign");
        AttentionEvents.Remove("E_End");
        AttentionEvents.Remove("ES_HasVideo");
        AttentionEvents.Remove("ES_VideoBack");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_Sign");
        AttentionEvents.Add("E_End");
        AttentionEvents.Add("ES_HasVideo");
        AttentionEvents.Add("ES_VideoBack");
    }

    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "E_Sign":
                {
                    // E_Sign toggles the panel: an open panel hides and shows the banner again,
                    // and a closed one closes the banner and opens.
                    if (gameObject.activeSelf)
                    {
                        Hide();
                        Saver.ShowBanner("main");
                    }
                    else
                    {
                        Saver.CloseBanner();
                        Show();
                    }
                    break;
                }
            case "ES_HasVideo":
                {
                    // Only answers for the signin location are handled; all other locations are
                    // ignored.
                    string location = data.ToString();
                    if (location != "signin")
                    {
                        return;
                    }
                    // m_day indexes the next unclaimed slot, the same slot that LoadingSign
                    // enabled.
                    btn_Free[m_day].gameObject.SetActive(true);
                    btn_Free[m_day].onClick.RemoveAllListeners();
                    btn_Free[m_day].onClick.AddListener(() => DoubleGetSign());
                    break;
                }
            case "ES_VideoBack":
                {
                    // The video callback is shared, so adsType filters out videos started
                    // elsewhere.
                    if (Game.Instance.adsType != AdsType.SignIn)
                    {
                        return;
                    }
                    Debug.Log("-----------ES_SignVideo  Back ");
                    // m_day + 1 is the 1-based day of the pending slot, and count 2 doubles its
                    // reward.
                    int tempDay = m_day + 1;
                   GetSignOk(tempDay,2);
                }
                break;
        }
    }
}
