/*
 * Keeps the running game's state: score, hit count, level, coins, owned roles and the current
 * role. It sends events when values change and saves progress through Saver. Property setters
 * drive the game: setting Score adds AddScore to HitCount, and every 10 hits in HitCount raise
 * Level, which picks a new colour index and repaints the background. Init rebuilds hit count and
 * level from the saved start score before play. StartGame and EndGame bracket a round, and EndGame
 * saves coins, high score and start score.
 */
using System;
using UnityEngine;
using System.Linq;



public class GameModel : Model
{


    /// <summary>
    /// Written only through the Score property after Init, so each assignment also raises
    /// EV_UpdateScore and advances HitCount.
    /// </summary>
    private int m_score;
    /// <summary>
    /// Amount added to HitCount on each Score assignment, whatever the size of the score change.
    /// </summary>
    private int m_addScore;
    private int m_level;
    private int m_hitCount;
    private int m_coin;
    private int m_RoleID;  //当前使用的角色id
    private int m_ownRolesNum;  //已经解锁的皮肤数量
    private bool m_isPlaying;

    /// <summary>
    /// Counts EndGame calls and resets at 2, so an interstitial shows on every second finished
    /// round.
    /// </summary>
    private int successNum = 0;

    private Vector3 m_perfectPos;
    /// <summary>
    /// Hits needed per level; Init also uses it to split the saved score into level and leftover
    /// hits.
    /// </summary>
    private int m_levelUpHitNeed = 10;

    public override string Name
    {
        get { return "M_GameModel"; }
    }

    public Vector3 PerfectPos
    {
        get { return m_perfectPos; }
        set
        {
            m_perfectPos = value;
        }
    }

    public int RoleID
    {
        get { return m_RoleID; }
        set { m_RoleID = value; }
    }
    /// <summary>
    /// 当前积分
    /// </summary>
    public int AddScore
    {
        get { return m_addScore; }
        set { m_addScore = value; }
    }
    /// <summary>
    /// 当前积分
    /// </summary>
    public int Score
    {
        get { return m_score; }
        // Each assignment adds AddScore to HitCount even when the value is unchanged; with
        // AddScore 2, two assignments add 4 hits.
        set
        {
            m_score = value;
            ScoreArgs args = new ScoreArgs() { Score = this.Score };
            SendEvent("EV_UpdateScore", args);
            HitCount = HitCount + AddScore;  //打中的数加积分
        }
    }

    /// <summary>
    /// 当前等级
    /// </summary>
    public int Level
    {
        get { return m_level; }
        // Each assignment draws a colour index in [0, Col_Max) and only applies it when it differs
        // from the current one.
        set
        {
            m_level = value;

            int randomIndex = UnityEngine.Random.Range(0, DynamicData.Col_Max);
            if (DynamicData.Col_Index != randomIndex)
            {
                DynamicData.Col_Index = randomIndex;             
                SendEvent("Ev_Item", null);
                GameObject.FindGameObjectWithTag("BG").GetComponent<Background>().OnChangeColor();
            }
            else
            {
                // Draws again by re-entering this setter until a different index comes up, so a
                // level change always changes colour.
                Level = this.Level;
            }
        }
    }
    /// <summary>
    /// 等级升级需要的积分
    /// </summary>
    /// 
    public int HitCount
    {
        get { return m_hitCount; }
        // Subtracting 10 re-enters this setter, so a large value cascades: setting 23 goes to 13,
        // then 3, and raises Level twice.
        set
        {
            m_hitCount = value;

            if (HitCount >= m_levelUpHitNeed)
            {
                HitCount = HitCount - m_levelUpHitNeed;
                Level++;
                // Copied into DynamicData so code that reads the level from there sees the new
                // value.
                DynamicData.LEVEL = Level;
            }
        }
    }

    /// <summary>
    /// 最大积分
    /// </summary>
    public int HiScore
    {
        // Read from Saver on each access rather than cached, and the setter only ever raises the
        // stored value.
        get { return Saver.GetHiScore(); }
        set
        {
            if (value > Saver.GetHiScore())
            {
                Saver.SetHiScore(value);
            }
        }
    }
    /// <summary>
    /// 金币
    /// </summary>
    public int Coin
    {
        get { return m_coin; }
        set
        {
            m_coin = value;
            ScoreArgs args = new ScoreArgs() { TotalCoins = this.Coin };
            SendEvent("EV_UpdateCoin", args);
        }
    }
    /// <summary>
    /// 游戏状态
    /// </summary>
    public bool IsPlaying
    {
        get { return m_isPlaying; }
        set
        {
            m_isPlaying = value;
        }
    }

    /// <summary>
    /// 已经解锁的角色数量
    /// </summary>
    public int OwnRoleNum
    {
        get { return m_ownRolesNum; }
        set
        {
            m_ownRolesNum = value;
            // Once the count reaches the number of PlayerInfo entries, Saver is told every role is
            // owned.
            if (OwnRoleNum >= Singleton<Game>.Instance.StaticData.PlayerInfo.Count)
            {
                Saver.SetOwnAllRole();
            }
        }
    }

    /// <summary>
    /// 解锁的角色ID
    /// </summary>
    public int NewRole
    {
        // Write-only: the value is an index into the PlayerInfo list. Ownership and current-role
        // selection are saved under that entry's id, and the owned count goes up by one.
        set
        {
            PlayerInfo player = Singleton<Game>.Instance.StaticData.PlayerInfo[value];
            int id = player.id;
            Saver.SetRoleOwn(id, player.name);
            Saver.SetRole(id);
            OwnRoleNum += 1; //解锁角色数量加一
            UnlockArgs args = new UnlockArgs() { id = id };
            SendEvent("EV_Unlock", args);
        }
    }

    /// <summary>
    /// 当前金币是否满足解锁角色需求
    /// </summary>
    public bool HaveEnoughCoin
    {
        // This getter has side effects: when coins cover the price of the PlayerInfo entry at
        // index RoleID, it deducts the price, sends EV_UpdateRole and saves the new total.
        // Otherwise it sends EV_NoMoney plus a tip animation event.
        get
        {
            if (Coin >= Singleton<Game>.Instance.StaticData.PlayerInfo[RoleID].price)
            {
                Coin -= Singleton<Game>.Instance.StaticData.PlayerInfo[RoleID].price;
                ScoreArgs args = new ScoreArgs() { TotalCoins = this.Coin, CoinChanged = Singleton<Game>.Instance.StaticData.PlayerInfo[RoleID].price };
                SendEvent("EV_UpdateRole", args);
                Saver.SetCoin(Coin);

                return true;
            }
            else
            {
                SendEvent("EV_NoMoney", null);
                GetResAnimArgs args = new GetResAnimArgs();
                args.tipsInfo = "没有足够钻石解锁";
                SendEvent("E_TipsAnim", args);
                return false;
            }
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init()
    {
        m_score = Saver.GetStartScore();
        Coin = Saver.GetCoin();
        m_hitCount = m_score % m_levelUpHitNeed;
        m_level = m_score / m_levelUpHitNeed;
        DynamicData.Init(m_level); //动态更新关卡
    }

    public void StartGame(int score)
    {
        m_isPlaying = true;
        // Goes through the Score setter, so starting a round also sends EV_UpdateScore and adds
        // AddScore to HitCount.
        Score = score;//初始化数据
    }

    public void EndGame()
    {
        m_isPlaying = false;
        Saver.SetCoin(Coin);
        // The HiScore setter keeps the larger of this score and the stored one.
        HiScore = Score;
        Saver.SetStartScore(Score);
        
        //updata 最后结算数据
        ScoreArgs args = new ScoreArgs();
        args.Score = Score;
        args.HiScore = HiScore;
        args.TotalCoins = this.Coin;
        SendEvent("E_End", args);
        SendEvent("E_Role", null);
        
        successNum++;
        if (successNum == 2)
        {
            successNum = 0;
            Saver.ShowInterstitial("success");
        }
    }

    public void ClearProgress()
    {
        m_isPlaying = false;
    }
}
