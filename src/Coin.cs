/*
 * Runs a pooled coin that can also act as a lead point. A lead point is sent toward the target
 * position by a linear DOTween move. After it leaves a trigger, it sends an "E_SpawnCoin" event at
 * its own position every 0.07 seconds, and it destroys itself on its second non-Player trigger.
 * Any coin that touches the object named "deadline" raises GoDead, which resets its scale and
 * returns it to the object pool.
 */
using DG.Tweening;
using System;
using UnityEngine;

class Coin : Item
{
    /// <summary>
    /// The setter caps the value at 0.8. Assigning 0.8 inside the setter runs the setter once more,
    /// and that stops because 0.8 is not greater than 0.8.
    /// </summary>
    private float m_CrystalSpeed = 0.4f;
    /// <summary>
    /// crystal point move speed
    /// 晶体移动速度
    /// </summary>
    public float CrystalSpeed { get => m_CrystalSpeed; set { m_CrystalSpeed = value; if (CrystalSpeed > 0.8f) { CrystalSpeed = 0.8f; } } }

    [Range(0f, 2f)]
    public float scale;
    public bool isLeadPoint;
    /// <summary>
    /// Stays false until the lead point touches its first non-Player trigger, then stays true for
    /// the life of the object.
    /// </summary>
    private bool leadPointExitOrigin;

    [Header("Prefab")]
    public GameObject m_coin;


    void Start()
    {
    }

    public void Init(Vector3 nextPos)
    {
        // A reused coin runs Init again, so the handler is taken off before it is added.
        GoDead -= ListenDead;
        GoDead += ListenDead;
        if (isLeadPoint)
        {
            CrystalPointMove(nextPos);
        }
    }

    void CreateCrystal()
    {
        // Spawned coins take this coin's parent and current position, so each one appears where
        // the lead point is at that moment.
        SpawnItemArgs args = new SpawnItemArgs
        {
            Name = "Coin",
            Parent = transform.parent,
            Position = transform.position,
            PositionMoveTo = Vector2.zero,
        };
        Game.Instance.SendEventHelper("E_SpawnCoin", args);

        if (!isLeadPoint)
        {
            transform.DOScale(new Vector3(scale, scale, scale), 0.5f).SetEase(Ease.OutBack);
        }
    }

    public void CrystalPointMove(Vector3 targetPoint)
    {
        // Adds 0.1 per level to the stored value. At level 3, 0.4 becomes 0.7. At level 5 the sum
        // is 0.9, which the setter caps to 0.8. The field keeps its value, so repeated calls on
        // one object build on the last result.
        CrystalSpeed = (DynamicData.LEVEL * 0.1f) + CrystalSpeed;

        // CrystalSpeed is passed as the tween duration in seconds, so a larger value makes the
        // move take longer.
        transform.DOMove(targetPoint, CrystalSpeed).SetEase(Ease.Linear);
    }

    void Reset()
    {
        transform.position = Vector3.zero;
    }

    void ListenDead(Item obj)
    {
        // Scale is set back to the configured value before the coin goes into the pool.
        transform.localScale = new Vector3(scale, scale, scale);
        Game.Instance.ObjectPool.Unspawn(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isLeadPoint && other.name != "Player")
        {
            // The first non-Player trigger only sets the flag. A second one stops the repeating
            // spawn and destroys the object.
            if (!leadPointExitOrigin)
            {
                leadPointExitOrigin = true;
            }
            else
            {
                CancelInvoke("CreateCrystal");
                Destroy(gameObject);
            }

        }
        // This check runs for every coin, lead point or not, after the lead-point check above.
        if (other.name == "deadline")
        {
            OnDead();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (isLeadPoint && leadPointExitOrigin)
        {
            // After a 0.04 second delay, CreateCrystal runs every 0.07 seconds until the lead
            // point cancels it.
            InvokeRepeating("CreateCrystal", 0.04f, 0.07f);
        }

    }

    public void OnDead()
    {
        GoDead(this);
    }

    public override void OnSpawn()
    {
        base.OnSpawn();
    }

    public override void OnUnspawn()
    {
        base.OnUnspawn();
    }

    private event Action<Coin> GoDead;
}
