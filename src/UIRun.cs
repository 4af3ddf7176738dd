/*
 * Drives the in-run HUD. "E_GameStart" fades the score, coin text and two button images in, and
 * "E_GameOver" fades them out and deactivates the panel. Score and coin events rewrite their
 * texts, optionally pulsing the coin icon, and "E_Perfect" spawns a short-lived effect. Every
 * frame, Update shows the double-coin panel with its countdown while that bonus is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIRun: View
{
    #region  共有属性
    [Header("是否启动收集到金币的放大效果")]
    public bool m_isGetCoinScaleUp;
    public Transform transCoin;
    public Text texScore;
    public Text texCoin;
    public Image imgBtnCoin;
    public Image imgBtnPause;

    public GameObject perfectPre;
    /// <summary>
    /// Latest perfect effect instance, destroyed early if another arrives.
    /// </summary>
    GameObject perfectAnim;

    public GameObject doubleCoins;
    public Text txt_CountDown;

    #endregion

    #region 私有属性
    int m_score;
    int m_coin;
    #endregion

    #region 属性
    public override string Name
    {
        get
        {
            return "V_UIRun";
        }
    }


  
    public bool IsGetCoinScaleUp
    {
        get {
            
            return m_isGetCoinScaleUp;
        }        
    }
    #endregion

    void Update() {
        if (Saver.GetDoubleCoinOpen())
        {
            doubleCoins.SetActive(true);
            doubleCoins.SetActive(true);
            long spareTime = Singleton<Game>.Instance.Timer.DoubleCoinsCountDown;
            // The remaining double-coin time is read every frame and formatted by Saver.TimeCycle.
            txt_CountDown.text = Saver.TimeCycle(spareTime);
        }else{
            doubleCoins.SetActive(false);
        }
    }

    public void Show()
    {
        float fadeTime = 1.0f;
        gameObject.SetActive(true);
        // The score starts from the saved start score rather than zero.
        texScore.text = Saver.GetStartScore().ToString();
        // Fades in from transparent to opaque, also after Hide has left them transparent.
        texScore.DOFade(1, fadeTime).From(0);
        texCoin.DOFade(1, fadeTime).From(0);
        imgBtnCoin.DOFade(1, fadeTime).From(0);
        imgBtnPause.DOFade(1, fadeTime).From(0);
    }
    public void Hide()
    {
        float fadeTime = 0.5f;
        texScore.DOFade(0, fadeTime);
        texCoin.DOFade(0, fadeTime);
        imgBtnCoin.DOFade(0, fadeTime);
        // Only the last fade carries the callback; all four last 0.5 s, so the panel deactivates
        // once they finish.
        imgBtnPause.DOFade(0, fadeTime).OnComplete(EndHide);
    }

    void EndHide()
    {
        gameObject.SetActive(false);
    }

    void ScaleUpCoin()
    {
        // Jumps any running tween on transCoin to its end so quick pickups don't stack scale. Two
        // yoyo loops of 0.12 s grow the icon to 1.15 and return it.
        DOTween.Complete(transCoin);
        transCoin.DOScale(new Vector2(1.15f,1.15f),0.12f).SetLoops(2,LoopType.Yoyo);
    }

    void Awake()
    {
        // Shows the saved coin count before the first coin event arrives.
        texCoin.text = Saver.GetCoin().ToString();
    }

    #region Event
    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_GameStart");
        AttentionEvents.Remove("EV_UpdateScore");
        AttentionEvents.Remove("EV_UpdateCoin");
        AttentionEvents.Remove("E_GameOver");
        AttentionEvents.Remove("E_Perfect");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_GameStart");
        AttentionEvents.Add("EV_UpdateScore");
        AttentionEvents.Add("EV_UpdateCoin");
        AttentionEvents.Add("E_GameOver");
        AttentionEvents.Add("E_Perfect");      
    }

    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "EV_UpdateScore":
                ScoreArgs scoreArgs = (ScoreArgs)data;
                texScore.text = scoreArgs.Score.ToString();
                break;
            case "EV_UpdateCoin":
                ScoreArgs coinArgs = (ScoreArgs)data;
                texCoin.text = coinArgs.TotalCoins.ToString();
                if (IsGetCoinScaleUp)
                {
                    ScaleUpCoin();
                }               
               break;
            case "E_GameStart":
                Show();
                break;
            case "E_GameOver":
                Hide();
                break;
            case "E_Perfect":
                // Removes the previous effect so only one is on screen.
                if (perfectAnim != null)
                {
                    Destroy(perfectAnim);
                }
                PerfectArgs perfectArr = (PerfectArgs)data;
                perfectAnim = GameObject.Instantiate(perfectPre);
                // Initialises the new effect with the event's PerfectArgs, then places it under
                // this panel at a fixed local position and unit scale.
                perfectAnim.GetComponent<Perfect>().Init(perfectArr);
                perfectAnim.transform.SetParent(transform);
                perfectAnim.transform.localPosition = new Vector3(188f, 388f, 0f);
                perfectAnim.transform.localScale = Vector3.one;
                // Destroyed automatically after 1.2 s.
                Destroy(perfectAnim, 1.2f);
                break;
        }
    }
    #endregion
}
