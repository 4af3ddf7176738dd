using UnityEngine;

/// <summary>
/// The ball. Before the first tap it stands on the first platform and turns with it; a tap sends
/// it flying straight along its facing. It lands on the platform it meets, picks up coins on the
/// way, and dies when it flies too far or its platform dies under it.
/// </summary>
public class Player : MonoBehaviour
{
    [Header("飞行速度")]
    public float flySpeed = 40f;
    [Header("没落地的最远距离")]
    public float missDistance = 40f;
    [Header("完美跳跃的最大角度")]
    public float perfectAngle = 3f;

    private Transform m_currentTarget;
    private bool m_isStarted;
    private bool m_isFlying;
    private bool m_isPerfect;
    private bool m_isDead;
    private int m_perfectNum;
    private Vector3 m_direction;
    private Vector3 m_jumpStart;

    /// <summary>
    /// The platform it stands on, or last left.
    /// </summary>
    public Transform CurrentTarget
    {
        get { return m_currentTarget; }
        set { m_currentTarget = value; }
    }

    /// <summary>
    /// Called every frame before the first tap: a ball on no platform stands on the one nearest in
    /// z.
    /// </summary>
    public void WaitForStart()
    {
        if (m_isStarted || transform.parent != null)
        {
            return;
        }
        Transform itemManager = GameObject.FindGameObjectWithTag("ItemManager").transform;
        Transform first = null;
        foreach (Transform child in itemManager)
        {
            if (!child.gameObject.activeSelf || child.GetComponent<Target>() == null)
            {
                continue;
            }
            if (first == null || Mathf.Abs(child.position.z - transform.position.z) < Mathf.Abs(first.position.z - transform.position.z))
            {
                first = child;
            }
        }
        if (first != null)
        {
            StandOn(first);
        }
    }

    /// <summary>
    /// A free trial wears its role for this run only; otherwise the saved role is worn.
    /// </summary>
    public void OnStart()
    {
        m_isStarted = true;
        int roleID = Saver.GetRole();
        if (PlayerPrefs.HasKey("FreeTrialCubeID"))
        {
            roleID = PlayerPrefs.GetInt("FreeTrialCubeID");
            PlayerPrefs.DeleteKey("FreeTrialCubeID");
        }
        string roleName = Game.Instance.StaticData.PlayerInfo[roleID].name;
        foreach (Transform skin in transform)
        {
            skin.gameObject.SetActive(skin.name == roleName);
        }
    }

    public void Jump()
    {
        if (m_isDead)
        {
            return;
        }
        Game.Instance.ChangeState(GameState.Jump);
        transform.SetParent(null);

        m_direction = transform.forward;
        m_direction.y = 0;
        m_direction = m_direction.normalized;
        // PerfectPos points from the next platform back to this one, and stays zero until the
        // first landing.
        Vector3 toNext = -MVC.GetModel<GameModel>().PerfectPos;
        toNext.y = 0;
        m_isPerfect = toNext != Vector3.zero && Vector3.Angle(m_direction, toNext) <= perfectAngle;
        m_jumpStart = transform.position;
        m_isFlying = true;
    }

    void FixedUpdate()
    {
        if (!m_isFlying)
        {
            return;
        }
        transform.position += m_direction * flySpeed * Time.deltaTime;
        if (Vector3.Distance(transform.position, m_jumpStart) > missDistance)
        {
            OnDead();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Target target = other.GetComponent<Target>();
        if (target != null)
        {
            if (m_isFlying && other.transform != CurrentTarget && !target.IsDead)
            {
                Land(target);
            }
            return;
        }

        Coin coin = other.GetComponent<Coin>();
        if (coin != null && !coin.isLeadPoint)
        {
            Singleton<Utilities>.Instance.UpdateCoin(Saver.GetDoubleCoinOpen() ? 2 : 1);
            Game.Instance.Sound.PlaySFX("eat");
            coin.OnDead();
        }
    }

    void Land(Target target)
    {
        m_isFlying = false;
        StandOn(target.transform);
        target.HitByPlayer();
        if (m_isPerfect)
        {
            m_perfectNum++;
            PerfectArgs args = new PerfectArgs() { num = m_perfectNum + 1 };
            Game.Instance.SendEventHelper("E_Perfect", args);
            Singleton<Utilities>.Instance.UpdateScore(m_perfectNum + 1);
        }
        else
        {
            m_perfectNum = 0;
            Singleton<Utilities>.Instance.UpdateScore(1);
        }
        Game.Instance.ChangeState(GameState.Land);
    }

    /// <summary>
    /// Stands at the platform's centre as its child, so it turns with it, keeping its own size.
    /// </summary>
    void StandOn(Transform target)
    {
        transform.SetParent(target);
        transform.localPosition = Vector3.zero;
        CurrentTarget = target;
    }

    /// <summary>
    /// Also sent by Target when the platform under it dies. Ends the run once.
    /// </summary>
    public void OnDead()
    {
        if (m_isDead)
        {
            return;
        }
        m_isDead = true;
        m_isFlying = false;
        Game.Instance.ChangeState(GameState.End);
    }
}
