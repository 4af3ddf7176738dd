/*
 * Button callbacks for the UI, exposed as a View whose Name is empty and whose HandleEvent ignores
 * every event. Most handlers raise one named event with null data. Score, coin and block buttons
 * call Utilities directly with increments of one or block ID 0. Restart resets the saved start
 * score first. Unlock reads the current role index from the UI and sends an explicit, non-random
 * unlock request. Debug reloads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Notification : View
{
    public override string Name
    {
        get
        {
            return string.Empty;
        }
    }

    public override void HandleEvent(string eventName, object data)
    {
    }

    #region button
    /// <summary>
    /// Raises E_GameStart only; Game sets isGameStart and calls player.OnStart only in its own
    /// Click.
    /// </summary>
    public void OnClickStart()
    {
        SendEvent("E_GameStart", null);
    }

    public void OnClickResume()
    {
        SendEvent("E_Resume", null);
    }

    /// <summary>
    /// Raises E_GameOver directly, without passing through Game's End state.
    /// </summary>
    public void OnClickEnd()
    {
        SendEvent("E_GameOver", null);
    }

    public void OnClickPause()
    {
        SendEvent("E_Pause", null);
    }

    public void OnClickSign()
    {
        SendEvent("E_Sign", null);
    }

    public void OnClickSetting()
    {
        SendEvent("E_Setting", null);
    }
    public void OnClickRedeemCode()
    {
        SendEvent("E_RedeemCode", null);
    }

    public void OnClickAboutUs()
    {
        SendEvent("E_AboutUs", null);
    }

    public void OnClickGoodComment()
    {
        SendEvent("E_GoodComment", null);
    }

    public void OnClickMagnet()
    {
        SendEvent("EB_Magnet", null);
    }

    public void OnClickAddScore()
    {
        Singleton<Utilities>.Instance.UpdateScore(1);
    }

    public void OnClickAddCoin()
    {
        Singleton<Utilities>.Instance.UpdateCoin(1);
    }

    public void OnClickAddBlock()
    {
        Singleton<Utilities>.Instance.AddGameObject("E_SpawnBlock", new SpawnItemArgs { BlockID = 0 });
    }

    public void OnClickRestart()
    {
        // The saved start score is set to 0 before E_Restart, as Game.Start does at launch.
        Saver.SetStartScore(0);
        SendEvent("E_Restart", null);
    }

    public void OnClickRank()
    {
        GetResAnimArgs tips = new GetResAnimArgs();
        // The tip reads "Not yet open, stay tuned!"; the icon and count fields stay null.
        tips.tipsInfo = "暂未开启，敬请期待！";
        SendEvent("E_TipsAnim", tips);
    }

    public void OnClickRate()
    {
        SendEvent("EB_Rate", null);
    }

    public void OnClickRole()
    {

    }

    public void OnClickSound()
    {
        SendEvent("EB_Sound", null);
    }

    public void OnClickNoAd()
    {
        SendEvent("EB_NoAd", null);
    }

    public void OnClickShop()
    {
        SendEvent("E_Shop", null);
    }

    public void OnClickVideo()
    {
        SendEvent("EB_Video", null);
    }

    public void OnClickGift()
    {
        SendEvent("EB_Gift", null);
    }

    public void OnClickShopBack()
    {
        SendEvent("EB_ShopClose", null);
    }

    public void OnClickRestore()
    {
        SendEvent("EB_Restore", null);
    }

    public void OnClickRoleBack()
    {
        SendEvent("EB_RoleClose", null);
    }

    public void OnClickUnlock()
    {
        // Needs an object tagged UI with a child named Role that has a UIRole component;
        // Transform.Find returns null when the child is missing, and this line then throws.
        int id = GameObject.FindGameObjectWithTag("UI").transform.Find("Role").GetComponent<UIRole>().CurRoleIndex;
        UnlockArgs randomIndex = new UnlockArgs();
        randomIndex.id = id;
        randomIndex.isRandom = false;
        // The explicit unlock request is sent before EV_UnlockGet.
        SendEvent("E_Unlock", randomIndex);
        SendEvent("EV_UnlockGet", null);
    }

    public void OnClickUnlockGet()
    {
        SendEvent("EV_UnlockGet", null);
    }

    public void OnClickDebug()
    {
        // Calls SceneManager directly, so unlike Game.LoadScene no E_ExitScene is sent and the
        // state is not set to Init.
        SceneManager.LoadScene(0);
    }
    #endregion
}
