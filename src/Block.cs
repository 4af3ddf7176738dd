using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class Block : Item
{
    public void Init()
    {

        // A reused block runs Init again, so the handler is taken off before it is added.
        this.GoDead -= ListenDead;
        this.GoDead += ListenDead;
        // A block always returns itself to the pool one second after Init.
        StartCoroutine(IEDestroy());
    }

    /// <summary>
    /// 延迟删除物体
    /// </summary>
    IEnumerator IEDestroy()
    {
        yield return new WaitForSeconds(1f);
        this.GoDead(this);
    }


    private event Action<Block> GoDead;

    void Reset()
    {
        transform.position = Vector3.zero;
    }

    void ListenDead(Item obj)
    {
        Game.Instance.ObjectPool.Unspawn(gameObject);
    }

    public override void OnSpawn()
    {
        base.OnSpawn();
    }

    public override void OnUnspawn()
    {
        base.OnUnspawn();
    }


}
