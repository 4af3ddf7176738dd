/*
 * Runs a horizontal role picker. On "E_Role" it reads the saved role, builds eleven role buttons
 * under transContent centred on that role, and fades them in. On "EB_RoleClose" it fades the
 * buttons out and destroys them. Update turns mouse presses into slot steps: each time the content
 * moves more than half a gap from where the step began, Arrange moves the button at one end to the
 * other end, shifts the box and role indices, and refreshes the name and ownership. After release,
 * LerpToBtn eases the content onto the slot at CurBoxIndex, and role indices wrap within 1 to the
 * role count.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRole : View
{
    #region 属性
    #region  共有属性
    public bool isRandom;
    /// <summary>
    /// Base local scale of every button; the centred button is tweened to this value plus 0.3.
    /// </summary>
    [Range(0, 1)]
    public float scale = 1.0f;
    [Range(0, 1)]
    public float scaleUp = 0.3f;
    [Range(0, 1)]
    public float scaleDuration = 0.3f;
    public Ease scaleEase = Ease.OutBack;
    public GameObject m_role;
    public RectTransform transContent;
    public RectTransform transCenter;
    public GameObject btnUnlockProgress;
    public Text texUnlockProgress;
    public Image imgUnlockBar;
    public float barAmount;
    public GameObject btnUnlock;
    public GameObject btnFree;
    public Text texUnlock;
    public Text texCoin;
    public Text texName;
    public Image mask;
    /// <summary>
    /// Reset reapplies this colour because Hide fades the mask to zero alpha, and Show's From fade
    /// needs a visible end colour to fade toward.
    /// </summary>
    public Color m_colMask;
    #endregion

    #region 私有属性
    /// <summary>
    /// Kept in left-to-right screen order by Arrange, so the element at m_centerIndex is always the
    /// centred button.
    /// </summary>
    List<Button> m_listBtn;
    /// <summary>
    /// Slot counted from the content's starting layout that should sit at the centre. It starts at
    /// m_centerIndex, moves by one per Arrange with no bound, and LerpToBtn turns it into a target
    /// x.
    /// </summary>
    int m_curBoxIndex;
    int m_curRoleIndex;
    int m_totalRoles;
    int m_initRoleIndex;
    int m_centerIndex = 5;
    /// <summary>
    /// Eleven boxes with the centre at 5 leave five buttons on each side of the selected one.
    /// </summary>
    int m_totalBoxes = 11;
    bool m_dragging;
    /// <summary>
    /// Becomes true once snapping gets within 5 units of its target; presses are ignored while it
    /// is false.
    /// </summary>
    bool m_isStop = true;
    int btnDistance;
    int gap = 120;
    /// <summary>
    /// Set in Init to -gap * m_centerIndex = -600, so box 5 lands at x 0; LerpToBtn subtracts it
    /// again.
    /// </summary>
    int offsetX;
    float curPosX = 600;
    /// <summary>
    /// Content x that the drag distance is measured from; Arrange moves it by one gap per step.
    /// </summary>
    float prePosX;
    bool m_isCal;
    #endregion
    #endregion
    #region
    /// <summary>
    /// Stores the centred role index under "FreeTrialCubeID", zeroes the start score and
    /// resurrection flag, then sends "E_Restart"; reached through the "E_FreeTrial" event.
    /// </summary>
    public void FreeTrial()
    {
        PlayerPrefs.SetInt("FreeTrialCubeID", CurRoleIndex);
        Saver.SetStartScore(0);
        Saver.SetIsResurrection(0);
        SendEvent("E_Restart");
    }
    public void OnClickTrial()
    {
        // The ad type is set before the video is requested.
        Singleton<Game>.Instance.adsType = AdsType.Trial;
        Saver.ShowVideo("free");
    }
    #endregion
    #region 属性
    public override string Name
    {
        get
        {
            return "V_UIRole";
        }
    }
    public bool Dragging
    {
        get
        {
            return m_dragging;
        }
        set
        {
            m_dragging = value;
        }
    }
    public bool IsStop
    {
        get
        {
            return m_isStop;
        }
        set
        {
            m_isStop = value;
        }
    }
    public bool IsCal
    {
        get
        {
            return m_isCal;
        }
        set
        {
            m_isCal = value;
        }
    }
    public int CurBoxIndex
    {
        get
        {
            return m_curBoxIndex;
        }
        set
        {
            m_curBoxIndex = value;
        }
    }
    public int CurRoleIndex
    {
        get
        {
            return m_curRoleIndex;
        }
        // Wraps once. With 20 roles, 0 or any lower value becomes 20, and 21 or any higher value
        // becomes 1.
        set
        {
            m_curRoleIndex = value;
            if (m_curRoleIndex < 1)
            {
                m_curRoleIndex = m_totalRoles;

            }
            else if (m_curRoleIndex > m_totalRoles)
            {
                m_curRoleIndex = 1;
            }
        }
    }
    public int InitRoleIndex
    {
        get
        {
            return m_initRoleIndex;
        }
        set
        {
            m_initRoleIndex = value;
        }
    }
    public bool IsRandom
    {
        get
        {
            return isRandom;
        }
    }
    #endregion
    #region 方法
    /// <summary>
    /// Sets the role count, centre slot and saved role before Init, which needs all three to lay
    /// out the buttons and wrap indices.
    /// </summary>
    void Reset()
    {
        transContent.anchoredPosition = Vector2.zero;
        m_totalRoles = Singleton<Game>.Instance.StaticData.PlayerInfo.Count;
        CurBoxIndex = m_centerIndex;
        InitRoleIndex = Saver.GetRole();
        mask.color = m_colMask;
        Init();
    }

    void Init()
    {
        texCoin.text = Saver.GetCoin().ToString();
        btnUnlock.SetActive(false);
        btnUnlockProgress.SetActive(false);
        btnFree.SetActive(false);
        m_listBtn = new List<Button>();
        // Starts five roles left of the saved one. With 20 roles and saved role 3, this gives -2 +
        // 20 = 18, so the boxes show 18, 19, 20, 1, 2, 3… and box 5 shows 3. With saved role 5 the
        // result is 0, which the setter turns into 20.
        int curRoleIndex = InitRoleIndex - m_centerIndex;
        if (curRoleIndex < 0)
        {
            curRoleIndex = m_totalRoles + curRoleIndex;
        }
        CurRoleIndex = curRoleIndex;

        //产生出所有角色及排序
        for (int i = 0; i < m_totalBoxes; i++)
        {
            GameObject boxInstance = Instantiate(m_role, Vector3.zero, Quaternion.identity);
            boxInstance.transform.SetParent(transContent);
            m_listBtn.Add(boxInstance.GetComponent<Button>());
            offsetX = -gap * m_centerIndex;
            // With gap 120, boxes sit at x = -600, -480 … 600.
            boxInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * gap + offsetX, 0);
            boxInstance.transform.localScale = new Vector2(scale, scale);
            // SetImage reads CurRoleIndex, so each box takes the current role before the increment
            // steps to the next one, wrapping 20 to 1.
            SetImage(boxInstance.GetComponent<Image>());
            CurRoleIndex++;
            boxInstance.GetComponent<Image>().SetNativeSize();
        }
        // Puts the index back on the saved role, which is the one box 5 shows.
        CurRoleIndex = InitRoleIndex;

        m_listBtn[m_centerIndex].transform.DOScale(new Vector2(scale + 0.3f, scale + 0.3f), scaleDuration).SetEase(scaleEase);
        SetName();
        texName.rectTransform.DOScale(Vector2.zero, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.8f);
        CheckIsOwn();

        //得到按钮之间的距离
        btnDistance = (int)Mathf.Abs(m_listBtn[1].GetComponent<RectTransform>().anchoredPosition.x -
                        m_listBtn[0].GetComponent<RectTransform>().anchoredPosition.x);
    }

    /// <summary>
    /// Recycles one button so eleven always remain. isLeft is true when the content has moved left:
    /// the role advances, the leftmost button moves past the rightmost, and it shows the role five
    /// steps ahead. Otherwise the mirror happens.
    /// </summary>
    void Arrange(bool isLeft)
    {
        m_listBtn[m_centerIndex].transform.DOScale(new Vector2(scale, scale), scaleDuration).SetEase(scaleEase);
        if (!isLeft)
        {
            CurBoxIndex--;
            CurRoleIndex--;
            Vector2 newPos = new Vector2(m_listBtn[0].GetComponent<RectTransform>().anchoredPosition.x - gap, 0);
            m_listBtn[(m_listBtn.Count - 1)].GetComponent<RectTransform>().anchoredPosition = newPos;
            m_listBtn.Insert(0, m_listBtn[m_listBtn.Count - 1]);

            m_listBtn.RemoveAt(m_listBtn.Count - 1);
            // Moves the reference point by one gap. A +70 drag becomes -50 after the step, which
            // is above -60, so the next frame does not step back.
            prePosX += gap;
            // The new leftmost button shows the role five places before the new centre.
            SetImage(m_listBtn[0].GetComponent<Image>(), -m_centerIndex);
        }
        else
        {
            CurBoxIndex++;
            CurRoleIndex++;
            Vector2 newPos = new Vector2(m_listBtn[(m_listBtn.Count - 1)].GetComponent<RectTransform>().anchoredPosition.x + gap, 0);
            m_listBtn[0].GetComponent<RectTransform>().anchoredPosition = newPos;
            m_listBtn.Add(m_listBtn[0]);

            m_listBtn.RemoveAt(0);
            prePosX -= gap;
            SetImage(m_listBtn[m_listBtn.Count - 1].GetComponent<Image>(), +m_centerIndex);
        }
        m_listBtn[m_centerIndex].transform.DOScale(new Vector2(scale + 0.3f, scale + 0.3f), scaleDuration).SetEase(scaleEase);
        SetName();
        CheckIsOwn();
    }

    void SetName()
    {
        texName.text = Singleton<Game>.Instance
            .StaticData.PlayerInfo[CurRoleIndex].nameCN;
    }

    /// <summary>
    /// Resolves the role at CurRoleIndex + offset through GetNewImgIndex and shows its sprite by
    /// name: white if the player owns it, grey if not.
    /// </summary>
    void SetImage(Image img, int offset = 0)
    {
        int imgIndex = Singleton<Game>.Instance
                .StaticData.PlayerInfo[GetNewImgIndex(offset)].id;
        string roleName = Singleton<Game>.Instance
                .StaticData.PlayerInfo[GetNewImgIndex(offset)].name;
        string imgName;
        bool isOwn = Saver.GetRoleOwn(imgIndex, roleName);
        if (isOwn)
        {
            imgName = Singleton<Game>.Instance
                .StaticData.PlayerInfo[GetNewImgIndex(offset)].name;
            img.sprite = Singleton<Game>.Instance.Atlas.UIRolesSprites[imgName];
            img.color = Color.white;
        }
        else
        {
            imgName = Singleton<Game>.Instance
                .StaticData.PlayerInfo[GetNewImgIndex(offset)].name;

            img.sprite = Singleton<Game>.Instance.Atlas.UIRolesSprites[imgName];
            img.color = Color.grey;
        }

    }

    /// <summary>
    /// Works on the centred role. If it is owned, the unlock and trial buttons are hidden and the
    /// role is saved as the current one. If not, the price is shown, and the free button appears
    /// only when PlayerPrefs "IsShowTrialBtn" is non-zero (missing counts as 0).
    /// </summary>
    void CheckIsOwn()
    {
        int id = Singleton<Game>.Instance.StaticData.PlayerInfo[CurRoleIndex].id;
        string roleName = Singleton<Game>.Instance.StaticData.PlayerInfo[CurRoleIndex].name;
        int price = Singleton<Game>.Instance.StaticData.PlayerInfo[CurRoleIndex].price;

        bool isOwn = Saver.GetRoleOwn(id, roleName);
        if (isOwn)
        {
            btnUnlock.SetActive(false);
            btnUnlockProgress.SetActive(false);
            btnFree.SetActive(false);
            Saver.SetRole(CurRoleIndex);
        }
        else
        {
            btnUnlock.SetActive(true);
            btnUnlockProgress.SetActive(true);
            texUnlockProgress.text = price.ToString();
            btnFree.SetActive(PlayerPrefs.GetInt("IsShowTrialBtn", 0) == 0 ? false : true);
        }
    }

    void UpdateRole(int coins)
    {
        texCoin.text = coins.ToString();
    }

    /// <summary>
    /// When isOnUnlock is false, shows the progress button with the given text and fill; otherwise
    /// shows the unlock button instead.
    /// </summary>
    void UpdateUnlock(bool isOnUnlock, float fillAmount, string text)
    {
        if (!isOnUnlock)
        {
            btnUnlockProgress.SetActive(true);
            btnUnlock.SetActive(false);
            texUnlockProgress.text = text;
            imgUnlockBar.fillAmount = fillAmount;

        }
        else
        {
            btnUnlockProgress.SetActive(false);
            btnUnlock.SetActive(true);
        }
    }

    /// <summary>
    /// Wraps by one full cycle. With 20 roles, current 2 and offset -5 give -3 + 20 = 17; current
    /// 18 and offset +5 give 23 - 20 = 3.
    /// </summary>
    int GetNewImgIndex(int offset)
    {
        int index = CurRoleIndex + offset;
        if (index < 1)
        {
            index = index + m_totalRoles;
        }
        else if (index > m_totalRoles)
        {
            index = index - m_totalRoles;
        }
        return index;
    }

    /// <summary>
    /// Each frame closes a deltaTime*12 share of the remaining distance, about a fifth at 60 fps.
    /// Stopping only raises IsStop; the easing keeps running.
    /// </summary>
    void LerpToBtn(int positionX)
    {
        float newPosX = Mathf.Lerp(transContent.anchoredPosition.x, positionX, Time.deltaTime * 12);
        Vector2 newPos = new Vector2(newPosX, transContent.anchoredPosition.y);

        if (!IsStop)
        {
            //当接近结束坐标时结束移动
            if (Mathf.Abs((transContent.anchoredPosition.x - positionX)) < 5)
            {
                IsStop = true;

            }
        }
        transContent.anchoredPosition = newPos;
    }

    void Show()
    {
        gameObject.SetActive(true);
        // From fades the mask and every button in from transparent after a 0.8 s delay, so Reset
        // must already have built the buttons.
        mask.DOFade(0, 0.3f).From().SetDelay(0.8f);
        foreach (RectTransform item in transContent)
        {
            item.GetComponent<Image>().DOFade(0, 0.5f).From().SetDelay(0.8f);
        }
    }
    void Hide()
    {
        // Deactivation waits for the mask fade; buttons are destroyed when their 0.3 s fades end.
        mask.DOFade(0, 0.3f).OnComplete(EndHide);

        foreach (RectTransform item in transContent)
        {
            item.GetComponent<Image>().DOFade(0, 0.3f);
            Destroy(item.gameObject, 0.3f);
        }
        // The list is dropped, so Reset must rebuild it before Arrange can run again.
        m_listBtn = null;
    }

    void EndHide()
    {
        gameObject.SetActive(false);

    }




    public void StartDrag()
    {
        Dragging = true;

    }
    public void EndDrag()
    {
        Dragging = false;
    }
    void Update()
    {
        // A press is accepted only after the previous snap has finished; it records the starting x
        // and enables step checks.
        if (Input.GetMouseButtonDown(0))
        {

            if (!IsStop)
            {
                return;
            }
            Dragging = true;
            prePosX = transContent.anchoredPosition.x;
            IsCal = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Dragging = false;
            // Release starts snapping, which blocks new presses until IsStop returns to true.
            IsStop = false;
        }

        if (IsCal)
        {
            curPosX = transContent.anchoredPosition.x;
            // Steps fire at half a gap, i.e. 60 units from prePosX.
            if (curPosX - prePosX > gap * 0.5f)
            {
                Arrange(false);
            }
            else if (curPosX - prePosX < -gap * 0.5f)
            {
                Arrange(true);
            }
        }
        if (!Dragging)
        {
            // Target x = 600 - 120 * CurBoxIndex, so slot 5 gives 0 (the layout Reset starts with)
            // and slot 6 gives -120.
            LerpToBtn(CurBoxIndex * -btnDistance - offsetX);
            // No further steps are counted until the next accepted press.
            IsCal = false;
        }
    }

    #endregion
    #region Event
    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("E_Role");
        AttentionEvents.Remove("EB_RoleClose");
        AttentionEvents.Remove("EV_UpdateRole");
        AttentionEvents.Remove("EV_UpdateCoin");
        AttentionEvents.Remove("E_FreeTrial");
        AttentionEvents.Remove("ES_HasVideo");
        AttentionEvents.Remove("ES_VideoBack");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_Role");
        AttentionEvents.Add("EB_RoleClose");
        AttentionEvents.Add("EV_UpdateRole");
        AttentionEvents.Add("EV_UpdateCoin");
        AttentionEvents.Add("E_FreeTrial");
        AttentionEvents.Add("ES_HasVideo");
        AttentionEvents.Add("ES_VideoBack");
    }

    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "E_Role":
                // Reset builds the buttons that Show then fades in, so this order matters.
                Reset();
                Show();
                break;
            case "EB_RoleClose":
                Hide();
                break;
            case "EV_UpdateRole":
                ScoreArgs roleArgs = (ScoreArgs)data;
                UpdateRole(roleArgs.TotalCoins);
                break;
            case "EV_UpdateCoin":
                ScoreArgs coinArgs = (ScoreArgs)data;
                texCoin.text = coinArgs.TotalCoins.ToString();
                break;
            case "E_FreeTrial":
                FreeTrial();
                break;
        }
    }
    #endregion
}
