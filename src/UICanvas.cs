/*
 * Shows transient UI: floating tip animations, the energy reward panel with a live countdown, and
 * the share-reward panel. Tips come from E_TipsAnim; E_EnergyAnim starts an animation, and after a
 * delay a panel opens whose time text Update refreshes until OnClickSure closes it. Closing the
 * share-award panel grants 100 coins, shows a tip and saves the new total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICanvas : View
{
    public GameObject tipsAnimPre;
    public GameObject energyAnimation;
    public GameObject energyPlane;//能量
    public GameObject shareAwardTipsPlane;//分享提示
    public GameObject lostPlane;//失败界面
    public Text txt_energyInfo;
    public Text txt_energyTime;

    /// <summary>
    /// Set by Fade and cleared by OnClickSure; while true, Update rewrites the countdown text every
    /// frame.
    /// </summary>
    private bool IsShowEnergyTime;

    public override string Name
    {
        get
        {
            return "V_UICanvas";
        }
    }

    private float touchTime;
    void Update()
    {
        if (IsShowEnergyTime)
        {
            long time = Singleton<Game>.Instance.Timer.DoubleCoinsCountDown;
            txt_energyTime.text = Saver.TimeCycle(time);
        }
    }
    IEnumerator Fade(int time)
    {
        // Lets the energy animation play for 1.2 seconds before it is swapped for the info panel.
        yield return new WaitForSeconds(1.2f);
        energyPlane.SetActive(true);
        energyAnimation.SetActive(false);
        // Integer division truncates, so 150 seconds shows as 2 minutes.
        int min = time / 60;
        txt_energyInfo.text = "持续时间增加" + min + "分钟";
        IsShowEnergyTime = true;
    }

    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_TipsAnim");
        AttentionEvents.Remove("E_EnergyAnim");
        AttentionEvents.Remove("E_ShareAwardPlane");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_TipsAnim");
        AttentionEvents.Add("E_EnergyAnim");
        AttentionEvents.Add("E_ShareAwardPlane");

    }

    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "E_TipsAnim":
                {
                    GetResAnimArgs args = (GetResAnimArgs)data;
                    GameObject tipsAnim = Instantiate(tipsAnimPre);
                    tipsAnim.GetComponent<GetResAnim>().Init(args);
                    tipsAnim.transform.SetParent(this.transform);
                    // Places each tip 200 units above the canvas centre, and Destroy removes it
                    // after 2 seconds, so tips never pile up.
                    tipsAnim.transform.localPosition = new Vector3(0, 200, 0);
                    tipsAnim.transform.localScale = Vector3.one;
                    Destroy(tipsAnim, 2.0f);
                    break;
                }
            case "E_EnergyAnim":
                {
                    // The payload must be a boxed int holding seconds; other types throw when
                    // unboxed.
                    int args = (int)data;
                    energyAnimation.SetActive(true);
                    StartCoroutine(Fade(args));
                    break;
                }
            case "E_ShareAwardPlane":
                {
                    shareAwardTipsPlane.SetActive(true);
                    break;
                }
        }
    }

    public void OnClickSure()
    {
        energyPlane.SetActive(false);
        IsShowEnergyTime = false;
    }

    public void CloseAwardTips()
    {
        shareAwardTipsPlane.SetActive(false);
        GetResAnimArgs args = new GetResAnimArgs();
        args.img_resIcon = Resources.Load("Res/img_coin", typeof(Sprite)) as Sprite;
        args.resCount = "100";
        SendEvent("E_TipsAnim", args);
        ScoreArgs scoreArgs = new ScoreArgs() { CoinChanged = 100 };		
        SendEvent("E_UpdateCoin", scoreArgs);
        // Saves the new total by reading the stored coin count and adding 100, without going
        // through GameModel.
        Saver.SetCoin(Saver.GetCoin() + 100);
    }
}
