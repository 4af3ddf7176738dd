/*
 * Panel that takes a redeem code typed into an input field, hands it to Saver for checking, and
 * pays out a reward when a result event comes back. E_RedeemCode toggles the panel, and OnClickOk
 * submits the text captured in Update. The outcome arrives later, either as ES_RedeemCode carrying
 * a reward type or as ES_RedeemCodeErr carrying a message shown as a tip. Types 1 to 3 grant coins
 * at once, while type 4 runs a timed coroutine that grants coins and then extends or starts
 * double-coin time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRedeemCode : View {

    public InputField input;
    bool focus = false;
    /// <summary>
    /// Set from input.text only in Update when the field's focus changes, so it holds the text as
    /// of the last focus change, not of every keystroke.
    /// </summary>
    string redeemCode;
    /// <summary>
    /// Coin rewards for code types 1, 2 and 3, indexed by type minus one.
    /// </summary>
    int[] coinsNum = {1200,3960,8640};

    public UIRedeemCode()
    {

    }

    public void OnClickOk()
    {
        if(redeemCode == null || redeemCode == string.Empty)
        {
            GetResAnimArgs e = new GetResAnimArgs();
            e.tipsInfo = "输入不能为空";
            SendEvent("E_TipsAnim", e);
            return;
        }
        // Only the most recently submitted code is stored, so repeating that one is blocked, but
        // an earlier code submitted again passes this check.
        if(PlayerPrefs.GetString("TempRedeemCode") == redeemCode)
        {
            GetResAnimArgs e = new GetResAnimArgs();
            e.tipsInfo = "请不要重复输入";
            SendEvent("E_TipsAnim", e);
            return;
        }
        Debug.Log("redeemCode  :" + redeemCode);
        // Stored before submitting, so a second click with the same text is refused whatever the
        // result of this one turns out to be.
        PlayerPrefs.SetString("TempRedeemCode", redeemCode);
        Saver.DoRedeemCode(redeemCode);
    }

    public override string Name
    {
        get
        {
            return "V_UIRedeemCode";
        }
    }

    void Update()
    {
        // Together these two branches copy the text whenever focus changes in either direction,
        // and focus then records this frame's state for the next comparison.
        if(focus != input.isFocused && input.isFocused == false)
        {
            redeemCode = input.text;
        }

        if (focus != input.isFocused && input.isFocused == true)
        {
            redeemCode = input.text;
        }

        focus = input.isFocused;
    }

    /// <summary>
    /// Shows the coin tip and updates and saves the coin total. After 1.2 s it triggers the energy
    /// animation with magnetNum and adds magnetNum to the double-coin time.
    /// </summary>
    IEnumerator PlayAnim(int coinNum,int magnetNum)
    {
        yield return new WaitForSeconds(0.01f);
        GetResAnimArgs e = new GetResAnimArgs();
        e.resCount = coinNum.ToString();
        e.img_resIcon = Resources.Load("Res/img_coin", typeof(Sprite)) as Sprite;
        SendEvent("E_TipsAnim", e);
        ScoreArgs args = new ScoreArgs();
        args.CoinChanged = coinNum;
        SendEvent("E_UpdateCoin", args);
        Saver.SetCoin(Saver.GetCoin() + coinNum);
        yield return new WaitForSeconds(1.2f);
        SendEvent("E_EnergyAnim", magnetNum);
        if (Saver.GetDoubleCoinOpen())
        {
            // Double-coin time is kept as a string, so it is parsed, added to and written back;
            // for example, a stored "500" with magnetNum 3600 becomes "4100".
            Saver.SetDoubleCoinTime((int.Parse(Saver.GetDoubleCoinTime()) + magnetNum).ToString());
            Debug.Log("增加双倍时间");
        }
        else
        {
            Saver.SetDoubleCoinOpen(1);
            // When double coins are not yet open, the time starts from the current game time; for
            // example, GameTime 100 with magnetNum 3600 stores "3700".
            Saver.SetDoubleCoinTime((Singleton<Game>.Instance.Timer.GameTime + magnetNum).ToString());
            Debug.Log("开启双倍时间");
        }
    }

    void Show()
    {
        gameObject.SetActive(true);
        // Clears the field on every show, but redeemCode keeps its old value until focus next
        // changes.
        input.text = string.Empty;
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 可以用来清理这个View所Attention的事件
    /// </summary>
    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_RedeemCode");
        AttentionEvents.Remove("ES_RedeemCode");
        AttentionEvents.Remove("ES_RedeemCodeErr");

    }

    /// <summary>
    /// 注册所有感兴趣的事件~~
    /// </summary>
    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_RedeemCode");
        AttentionEvents.Add("ES_RedeemCode");
        AttentionEvents.Add("ES_RedeemCodeErr");
    }

    public override void HandleEvent(string eventName, object data)
    {
        switch(eventName)
        {
            case "E_RedeemCode":
                if(gameObject.activeSelf)
                {
                    Hide();
                }
                else
                {
                    Show();
                }
                break;
            case "ES_RedeemCode":
                // data must be a boxed int; values outside 1 to 4 match no inner case and grant
                // nothing.
                int redeemCodeType = (int)data;
                switch(redeemCodeType)
                {
                    case 1:
                    case 2:
                    case 3:
                        GetResAnimArgs e = new GetResAnimArgs();
                        // For example, type 2 reads index 1 and gives 3960 coins.
                        int coinNum = coinsNum[redeemCodeType - 1];
                        e.img_resIcon = Resources.Load("Res/img_coin", typeof(Sprite)) as Sprite;
                        e.resCount = coinNum.ToString();
                        SendEvent("E_TipsAnim", e);
                        Singleton<Utilities>.Instance.UpdateCoin(coinNum);
                        Saver.SetCoin(Saver.GetCoin() + coinNum);
                        break;
                    case 4:
                        coinNum = 600;
                        int magnetNum = 3600;
                        // Runs on Game, so closing the panel does not stop the reward.
                        Game.Instance.StartCoroutine(PlayAnim(coinNum,magnetNum));
                        break;
                }
                break;
            case "ES_RedeemCodeErr":
                string msg = data.ToString();
                GetResAnimArgs args = new GetResAnimArgs();
                args.tipsInfo = msg;
                SendEvent("E_TipsAnim", args);
                break;

        }
    }
}
