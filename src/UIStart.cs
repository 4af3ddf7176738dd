/*
 * Title screen view. On E_EnterScene it fades the two logos and the start button in from
 * transparent over 1.2 s. On E_GameStart it fades them out over 0.5 s and then deactivates itself.
 * Deactivation waits on the start button's fade, so the object stays active until that tween
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIStart : View
{
    public Image imgLogo;
    public Image imgLogo1;
    public Image imgBtnStart;

    public override string Name
    {
        get { return "V_UIStart"; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        imgLogo.DOFade(0f, 1.2f).From();
        imgLogo1.DOFade(0f, 1.2f).From();
        imgBtnStart.DOFade(0f, 1.2f).From();
    }

    public void Hide()
    {
        imgLogo.DOFade(0f, 0.5f);
        imgLogo1.DOFade(0f, 0.5f);
        imgBtnStart.DOFade(0f, 0.5f).OnComplete(EndHide);
    }

    private void EndHide()
    {
        gameObject.SetActive(false);
    }

    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_GameStart");
        AttentionEvents.Remove("E_EnterScene");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_GameStart");
        AttentionEvents.Add("E_EnterScene");
    }

    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "E_EnterScene":
                {
                    Show();
                    break;
                }
            case "E_GameStart":
                {
                    Hide();
                    break;
                }
        }
    }
}
