/*
 * Shows the role-unlock panel. EV_Unlock opens it and stores the role id from UnlockArgs, and
 * EV_UnlockGet plays the reveal. The reveal shakes the new-role button for 2 s, then swaps its
 * image for that role's sprite from the atlas and pops in the play button, which stays hidden
 * until then. The role is looked up by the stored id, so EV_Unlock must arrive before
 * EV_UnlockGet.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Unlock role user interface.
/// </summary>
public class UIUnlock : View
{
    public UnityEngine.UI.Image m_mask;
    public Transform transBtnNewRole;
    public Transform transBtnPlay;
    public Color m_colMask;

    private int m_unlockIndex;
    // Register event.
    public override string Name
    {
        get
        {
            return "V_UIUnlock";
        }
    }


    // Display interface.
    public void Show()
    {
        m_mask.DOFade(0, 0.3f).From();
        gameObject.SetActive(true);
        transBtnPlay.gameObject.SetActive(false);
    }

    // Hide interface.
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    //Unlock role.
    public void Unlock()
    {
        // Shakes for 2 s with strength 20, vibrato 20 and randomness 90, without snapping;
        // EndShake runs when the shake completes.
        transBtnNewRole.DOShakePosition(2f, 20, 20, 90, false)
            .OnComplete(EndShake);
    }

    private void EndShake()
    {
        Debug.Log("Unlock: " + m_unlockIndex);
        // The stored id is the key into StaticData.PlayerInfo, and the role's name is the key into
        // the UI sprite table.
        string roleName = Game.Instance.StaticData.PlayerInfo[m_unlockIndex].name;
        transBtnNewRole.GetComponent<UnityEngine.UI.Image>().sprite = Game.Instance.Atlas.UIRolesSprites[roleName];
        transBtnPlay.gameObject.SetActive(true);
        transBtnPlay.DOScale(Vector2.zero, 0.3f).From();
    }

    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("EV_Unlock");
        AttentionEvents.Remove("EV_UnlockGet");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("EV_Unlock");
        AttentionEvents.Add("EV_UnlockGet");
    }

    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "EV_Unlock":
                {
                    Show();
                    //get roleID
                    UnlockArgs arg = (UnlockArgs)data;
                    m_unlockIndex = arg.id;
                    break;
                }
            case "EV_UnlockGet":
                {
                    Unlock();
                    break;
                }
        }
    }
}
