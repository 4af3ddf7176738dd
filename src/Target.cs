/*
 * Drives one pooled target. Init sizes it and picks a spin from the level, and FixedUpdate applies
 * that spin. HitByPlayer handles the first landing: it plays a ring effect and has the ItemManager
 * place a crystal toward the nearest target ahead. Touching an EdgeEnd trigger fades the target to
 * the dead color, then OnDead releases any child Player, spawns an effect and returns the target
 * to the pool through GoDead. It also asks for a new target. Once isDead is set, later color
 * changes are ignored.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Target: Item
{

    float size;
    const float MINSIZE = 1.5f;
    const float MAXSIZE = 3.2f;
    float minSize = 4.2f;
    float maxSize = 5.2f; 
    float sizeY = 1f;
    float speedRange = 3f;
    float rotateSpeed;
    float minRotateSpeed = 3.6f;
    float RotateSpeed = 4.3f;
    float maxRotateSpeed = 5.8f;

    bool isLand;
    public bool IsLand
    {
        get { return isLand; }
        set { isLand = value; }
    }
    bool isDead;
    public bool IsDead
    {
        get{ return isDead; }
        set { isDead = value; }
    }
    Transform mesh;
    Renderer rend;

    [Header("FX")]
    public GameObject fx_circle;
    public GameObject fx_dead;


    event System.Action<Target> GoDead;
    public void Init()
    {
        // GoDead is raised in OnDead, and this handler returns the object to the pool.
        GoDead += ListenDead;
        IsDead = false;
        IsLand = false;
        mesh = transform.Find("mesh");
        rend = mesh.GetComponent<Renderer>();

        
        // Size shrinks by 0.1 per level. At level 10 the range is 3.2 to 4.2; at level 30 both
        // ends fall below their floors and become 1.5 and 3.2.
        float size_init = 0.1f * DynamicData.LEVEL;
        float _minSize = minSize - size_init;
        if (_minSize < MINSIZE)
        {
            _minSize = MINSIZE;
        }
        float _maxSize = maxSize - size_init;
        if (_maxSize < MAXSIZE)
        {
            _maxSize = MAXSIZE;
        }
        float size = Random.Range(_minSize, _maxSize);
        // Only x and z get the random size; y stays at sizeY.
        transform.localScale = new Vector3(size, sizeY, size);

        float speed=Random.Range(minRotateSpeed,RotateSpeed);
        // Spin adds 0.1 per level to a base between 3.6 and 4.3 and is capped at 5.8, so from
        // level 22 on it is always 5.8.
        rotateSpeed = speed+ DynamicData.LEVEL * 0.1f;
        if (rotateSpeed >= maxRotateSpeed)
        {
            rotateSpeed = maxRotateSpeed;
        }
        // About half of targets spin the other way.
        if (Random.value>0.5f)
        {
            rotateSpeed *= -1;
        }
        // The parent must carry an ItemManager, whose col_target is indexed by the current color
        // index.
        Color col = transform.parent.GetComponent<ItemManager>().col_target[DynamicData.Col_Index];
        OnChangeColor(col);
    }
    public void UnactivingCollider()
    {
        GetComponent<SphereCollider>().enabled = false;
    }
    void RemoveCollider()
    {
        Object.Destroy(GetComponent<SphereCollider>());
    }
    
    void Reset()
    {
        transform.position = Vector3.zero;
    }
    private void ListenDead(Item obj)
    {
        isDead = true;
        // Finishing tweens on this object before unspawning stops them from running on while it
        // sits in the pool.
        DOTween.Complete(this.gameObject);
        Singleton<Game>.Instance.ObjectPool.Unspawn(this.gameObject);
    }

    void OnDead()
    {
        if (transform.Find("Player")!=null)
        {
            // A Player parented under this target is told it died and is detached before the
            // target is unspawned.
            transform.Find("Player").SendMessage("OnDead");
            transform.Find("Player").parent = null;
            Debug.Log("Destroy Player from Target");
        }
        GameObject dead = Instantiate(fx_dead,transform.position,Quaternion.identity);
        Destroy(dead,2f);
        // GoDead runs ListenDead, which unspawns this target; a replacement is then requested from
        // the ItemManager.
        GoDead(this);
        GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>().CreateTarget(false, false);
    }
    IEnumerator IEDead()
    {
       
        yield return new WaitForSeconds(2f);
        
    }

    public void HitByPlayer()
    {
        if (!isLand)
        {
            // isLand makes the landing effects run only on the first hit.
            isLand = true;
            GameObject p = Instantiate(fx_circle, transform.position, Quaternion.identity);
            p.transform.position = new Vector3(p.transform.position.x, p.transform.position.y - 0.2f, p.transform.position.z);
            // The ring's start size follows the target's width: a scale of 4 gives 24.
            p.GetComponent<ParticleSystem>().startSize = 6 * transform.localScale.x;
            Destroy(p, 1);
            ItemManager im = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
            OnChangeColor(im.col_target_change[DynamicData.Col_Index],0.5f);
            GameObject next = null;
            float depth = 100;
            // Picks the nearest active sibling strictly ahead on z, at most 100 units ahead, as
            // the next target.
            for (int i = 0; i < im.transform.childCount; i++)
            {
                Transform child = im.transform.GetChild(i);
                if (child != transform&& child.gameObject.activeSelf)
                {
                   float pos= child.position.z - transform.position.z ;
                    if (pos<=0)
                    {
                        continue;
                    }
                    if (pos<=depth)
                    {
                        depth = pos;
                        next = child.gameObject;
                    }
                }
            }
            im.CreateCrystal(gameObject, next);
            // The direction from the next target back to this one is stored in GameModel as
            // PerfectPos.
            m_perfectPos = (transform.position - next.transform.position).normalized;
            GameModel gameModel = GetModel<GameModel>();
            gameModel.PerfectPos = m_perfectPos;
        }
    }

    Vector3 m_perfectPos;
    float m_angle;
    void FixedUpdate()
    {
       
        // Rotation is applied once per physics step, so the spin speed depends on the fixed
        // timestep.
        transform.Rotate(new Vector3(0, rotateSpeed, 0), Space.World);

    }
    void OnTriggerEnter(Collider other)
    {
       if (other.gameObject.tag=="EdgeEnd")
        {
            // isDead is set at once, so OnChangeColor ignores calls during the 0.8 second fade;
            // OnDead runs when the fade ends.
            isDead = true;
            Color col = transform.parent.GetComponent<ItemManager>().col_dead;
            rend.material.DOColor(col, "_MainColor", 0.8f).OnComplete(OnDead);
        }
    }
    public override void OnSpawn()
    {
        base.OnSpawn();
    }
    public override void OnUnspawn()
    {
        base.OnUnspawn();
    }

    public void OnChangeColor(Color col,float dur=0)
    {
        if (isDead)
        {
            return;
        }
        // Completing any running color tween first keeps it from overriding the new color.
        DOTween.Complete(rend.material);
        rend.material.DOColor(col, "_MainColor", dur);
    }
}
