/*
 * Drives the shop panel: it shows and hides the panel with DOTween animations, wires the item
 * buttons and sells two kinds of goods. Buttons 1 to 3 request a paid diamond pack through
 * Saver.DoPay, and an ES_BuyDiams event carrying a pack key credits that pack through
 * BuyGoldsDiams. Buttons 4 to 6 spend saved coins on extra double-coin time. The first-purchase
 * bonus state is read from Saver each time, so the hot tips and product text follow the saved
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Shop front end processing.
/// </summary>
public class UIShop : View
{
    /// <summary>
    /// Commodity.
    /// </summary>
    public Button[] buyItems;
    public Image mask;
    public Transform box;
    public Image imgBox;
    public Image imgBtnBack;
    public Image imgBtnRestore;
    /// <summary>
    /// This is the resting colour of the mask. Reset restores it because Hide fades the mask to
    /// transparent.
    /// </summary>
    public Color m_colMask;
    private Color m_colBox;

    public GameObject switchPay;
    public Text txt_AdTiP;
    public Image[] hotTips;
    public Text[] txt_hotTips;

    /// <summary>
    /// These are parallel arrays indexed by pack key minus one; for example, key 2 gives 3960 for a
    /// price of 18.
    /// </summary>
    private int[] coinsNum = new int[3] { 1200, 3960, 8640 };
    private int[] coinsPrice = new int[3] { 6, 18, 36 };

    private int buyDiamsNum = 0;   // Choose purchase gold.
    private int buyDiamsPrice = 0;   // Select the corresponding price to purchase gold.



    // Amount of magnetic attraction.
    private int[] magnetsNum = new int[3] { 600, 1800, 3600 };
    /// <summary>
    /// Coin cost of each magnet amount above; button 6 gives 3600 for 600 coins.
    /// </summary>
    private int[] magnetsPrice = new int[3] { 100, 300, 600 };

    private int magnetNum;
    /// <summary>
    /// Product fields are filled in by OnClickBuy just before each DoPay call.
    /// </summary>
    private string productId = string.Empty;
    private string productName = string.Empty;
    private string productDesc = string.Empty;

    /// <summary>
    /// Click on the purchase method.
    /// </summary>
    public void OnClickBuy(int num)
    {
        Debug.Log("OnClickBuy   :" + num);
        // Numbers outside 1 to 6 match no case and have no effect.
        switch (num)
        {
            // Buttons 1 to 3 only make the pay request; nothing is credited here.
            case 1:
            case 2:
            case 3:
                buyDiamsNum = coinsNum[num - 1];
                buyDiamsPrice = coinsPrice[num - 1];
                productId = num.ToString();
                productName = buyDiamsNum + "钻石";
                // While this pack's first-purchase flag is set, the description promises a
                // matching bonus; for key 1 it names 1200 bought plus 1200 given.
                if (Saver.GetFirstPay(num))
                {
                    productDesc = "购买" + buyDiamsNum + "钻石赠送" + buyDiamsNum + "钻石";
                }
                else
                {
                    productDesc = "购买" + buyDiamsNum + "钻石";
                }
                    Saver.DoPay(buyDiamsPrice, productId,productName,productDesc);
                break;
            // Buttons 4 to 6 are paid for with saved coins; num 5 takes 300 coins and adds 1800 to
            // the double-coin time.
            case 4:
            case 5:
            case 6:
                magnetNum = magnetsNum[num - 4];
                if (Saver.GetCoin() >= magnetsPrice[num - 4])
                {
                    // Modified deduction coins.
                    Saver.SetCoin(Saver.GetCoin() - magnetsPrice[num - 4]);
                    // The new saved total is broadcast so that coin displays can refresh.
                    ScoreArgs arg = new ScoreArgs();
                    arg.TotalCoins = Saver.GetCoin();
                    SendEvent("EV_UpdateCoin", arg);

                    PlayEnergyAnim(magnetNum);
                }
                else
                {
                    // With too few coins, only a tip animation is sent and nothing is deducted.
                    GetResAnimArgs arg = new GetResAnimArgs();
                    arg.tipsInfo = "钻石不足";
                    SendEvent("E_TipsAnim", arg);
                }
                break;
        }
    }
    // Register event.
    public override string Name
    {
        get { return "E_Shop"; }
    }

    private void Init()
    {
        for (int i = 0; i < buyItems.Length; i++)
        {
            // tmp copies the loop index, so each lambda keeps its own button number and not the
            // final value of i.
            int tmp = i + 1;
            // Init runs on every Show and after each purchase, so listeners are cleared first to
            // keep one handler per button.
            buyItems[i].onClick.RemoveAllListeners();
            buyItems[i].onClick.AddListener(() => OnClickBuy(tmp));
            // Only the first three buttons, the diamond packs, have hot tips, so hotTips and
            // txt_hotTips need at least three entries. An unclaimed bonus shows the Res/1 sprite
            // with bonus text. Otherwise each slot gets its own look, and the second slot is
            // hidden.
            if (i < 3)
            {
                if (Saver.GetFirstPay(tmp))
                {
                    hotTips[i].overrideSprite = Resources.Load("Res/1", typeof(Sprite)) as Sprite;
                    txt_hotTips[i].text = "首充金币x2";
                }
                else
                {
                    txt_hotTips[i].text = "";
                    if (i == 0)
                    {
                        hotTips[i].overrideSprite = Resources.Load("Res/2", typeof(Sprite)) as Sprite;
                    }
                    if (i == 1)
                    {
                        hotTips[i].gameObject.SetActive(false);
                    }
                    if (i == 2)
                    {
                        hotTips[i].overrideSprite = Resources.Load("Res/3", typeof(Sprite)) as Sprite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Credits pack payKey, which must be 1 to 3. While its first-purchase flag is set, the amount
    /// doubles and SetFirstPay(payKey, 1) is written for that pack; key 1 credits 2400 then, and
    /// 1200 otherwise.
    /// </summary>
    public void BuyGoldsDiams(int payKey)
    {
        if (Saver.GetFirstPay(payKey))
        {
            buyDiamsNum = coinsNum[payKey - 1] * 2;
            Saver.SetFirstPay(payKey,1);
        }
        else
        {
            buyDiamsNum = coinsNum[payKey - 1];
        }
        buyDiamsPrice = coinsPrice[payKey - 1];
        GetResAnimArgs arg = new GetResAnimArgs();
        arg.img_resIcon = Resources.Load("Res/img_coin", typeof(Sprite)) as Sprite;
        arg.resCount = buyDiamsNum.ToString();
        SendEvent("E_TipsAnim", arg);

        ScoreArgs arg1 = new ScoreArgs();
        // CoinChanged carries the delta that UpdateCoinCommand adds to GameModel.Coin; the saved
        // total is updated separately just after.
        arg1.CoinChanged = buyDiamsNum;
        SendEvent("E_UpdateCoin", arg1);
        Saver.SetCoin(Saver.GetCoin()+ buyDiamsNum);
        Saver.StatisticsPay(buyDiamsPrice, payKey.ToString(), 1, 0);
    }

    //  Play the animation purchased after setting the effect.
    private void PlayEnergyAnim(int magnetNum)
    {
        SendEvent("E_EnergyAnim", magnetNum);
        // The stored double-coin time is an end point on Game.Instance.Timer.GameTime, kept as a
        // string. If the effect is running, the end point is pushed back by magnetNum; otherwise
        // the effect starts now. For example, at GameTime 50, buying 600 sets it to 650.
        if (Saver.GetDoubleCoinOpen())
        {
            Saver.SetDoubleCoinTime((int.Parse(Saver.GetDoubleCoinTime())+ magnetNum).ToString());
            Debug.Log("增加双倍时间");
        }
        else
        {
            Saver.SetDoubleCoinOpen(1);
            Saver.SetDoubleCoinTime((Game.Instance.Timer.GameTime + magnetNum).ToString());
            Debug.Log("开启双倍时间");
        }
    }

    /// <summary>
    /// Puts the mask, box, child scales and buttons back to their resting values. Show's From
    /// tweens animate toward the current values, and Hide leaves those values faded or at zero
    /// scale.
    /// </summary>
    private void Reset()
    {
        mask.color = m_colMask;
        imgBox.color = Color.white;
        for (int i = 0; i < box.childCount; i++)
        {
            box.GetChild(i).localScale = Vector2.one;
        }
        imgBtnBack.rectTransform.localScale = Vector2.one;
        imgBtnRestore.rectTransform.localScale = Vector2.one;
    }
        
    /// <summary>
    /// Display shop interface.
    /// </summary>
    private void Show()
    {
        gameObject.SetActive(true);
        switchPay.SetActive(false);
        // switchPay was just hidden, so it appears again only after a fresh ES_PayClose or
        // ES_RemoveadAds event.
        Saver.IsShowAdTip();
        Saver.IsCanPay();

        mask.DOFade(0, 0.3f).From();
        imgBox.DOFade(0f, 0.2f).From();

        // Presentation effect.
        for (int i = 0; i < box.childCount; i++)
        {
            // The children pop in one after another, each starting 0.1 s after the one before.
            box.GetChild(i).DOScale(new Vector2(0, 0), 0.4f)
                    .From()
                    .SetEase(Ease.OutBack)
                    .SetDelay(0.1f * i);
        }

        imgBtnBack.rectTransform.DOScale(Vector2.zero, 0.3f).From().SetEase(Ease.OutBack);
        imgBtnRestore.rectTransform.DOScale(Vector2.zero, 0.3f).From().SetEase(Ease.OutBack);
        // Init runs last so that button wiring and hot tips reflect the latest first-purchase
        // state.
        Init();
    }

    /// <summary>
    /// Hide
    /// </summary>
    private void Hide()
    {
        // dur adds up the staggers of 0.04 × i; four children give 0 + 0.04 + 0.08 + 0.12 = 0.24 s
        // before the fade starts.
        float dur = 0;
        for (int i = 0; i < box.childCount; i++)
        {
            float interval = 0.04f * i;
            dur += interval;
            box.GetChild(i).DOScale(new Vector2(0, 0), 0.4f)
                    .SetEase(Ease.InBack)
                    .SetDelay(interval);
        }
        imgBtnBack.rectTransform.DOScale(Vector2.zero, 0.3f).SetEase(Ease.OutBack);
        imgBtnRestore.rectTransform.DOScale(Vector2.zero, 0.3f).SetEase(Ease.OutBack);
        StartCoroutine(IEEndHide(dur));
    }

    /// <summary>
    /// After the stagger wait, the box and mask fade out over 0.2 s, and the panel is deactivated
    /// once that fade ends.
    /// </summary>
    private IEnumerator IEEndHide(float dur)
    {
        yield return new WaitForSeconds(dur);
        imgBox.DOFade(0, 0.2f);
        mask.DOFade(0, 0.2f);
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes exactly the names added in RegisterEvents; ExitSceneCommand calls this when scene 1
    /// is left.
    /// </summary>
    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_Shop");
        AttentionEvents.Remove("EB_ShopClose");
        AttentionEvents.Remove("ES_PayClose");
        AttentionEvents.Remove("ES_RemoveadAds");
        AttentionEvents.Remove("ES_BuyDiams");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_Shop");
        AttentionEvents.Add("EB_ShopClose");
        AttentionEvents.Add("ES_PayClose");
        AttentionEvents.Add("ES_RemoveadAds");
        AttentionEvents.Add("ES_BuyDiams");
    }


    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            // Reset must come before Show so that the opening animations end at full size and
            // colour.
            case "E_Shop":
                {
                    Reset();
                    Show();
                    Saver.CloseBanner();
                }
                break;
            case "EB_ShopClose":
                {
                    Hide();
                    Saver.ShowBanner("main");
                }
                break;
            case "ES_BuyDiams":
                {
                    // data must be a boxed int pack key; any other type throws on the cast, and
                    // Init then refreshes the tips.
                    int payKey = (int)data;
                    BuyGoldsDiams(payKey);
                    Init();
                    break;
                }
            case "ES_PayClose":
                {
                    // ES_PayClose and ES_RemoveadAds both show the same switchPay panel, each with
                    // different text.
                    switchPay.SetActive(true);
                    txt_AdTiP.text = "计费暂时不可用";
                    break;
                   
                }
            case "ES_RemoveadAds":
                {
                    switchPay.SetActive(true);
                    txt_AdTiP.text = "累计消费六元永久去除广告";
                    break;

                }
        }
    }
}
