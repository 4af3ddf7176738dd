/*
 * Turns spawn events into pooled objects. Each of the three events carries a SpawnItemArgs. The
 * handler takes an object from the pool by name, parents it, positions it where needed, and calls
 * the component's Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : View
{
    public override string Name
    {
        get { return "V_Spawner"; }
    }

    //按类型产生Block
    public void SpawnBlock(int id, Transform parent)
    {
        // The pool key is built from the block id, so id 3 requests "Block3".
        string name = "Block" + id;
        GameObject go = Singleton<Game>.Instance.ObjectPool.Spawn(name);
        // Position is not set here, so the block keeps whatever position it has after being
        // reparented.
        go.transform.SetParent(parent);
        Block block = go.GetComponent<Block>();
        block.Init();
        Debug.Log("产生了一个物体,类型是:" + id);
    }

    //产生可撞击金币和木桩
    public void SpawnTarget(string name, Transform parent, Vector3 pos)
    {
        GameObject go = Singleton<Game>.Instance.ObjectPool.Spawn(name);
        go.transform.SetParent(parent);
        // Renames the object to its pool key after spawning.
        go.name = name;
        // Set after reparenting, so this is a world position, not one relative to the parent.
        go.transform.position = pos;
        Target target = go.GetComponent<Target>();
        target.Init();
    }

    //产生可撞飞到UI上面的金币并且恢复运动
    public void SpawnCoin(string name, Transform parent, Vector3 pos, Vector3 moveToPos)
    {
        GameObject go = Singleton<Game>.Instance.ObjectPool.Spawn(name);
        go.transform.SetParent(parent);
        go.name = name;
        go.transform.position = pos;
        Coin coin = go.GetComponent<Coin>();
        // The target point is passed to Init, which uses it for the coin's flight toward the UI.
        coin.Init(moveToPos);
    }

    public override void UnRegisterEvents()
    {
        // Removes the same three names that RegisterEvents adds.
        AttentionEvents.Remove("E_SpawnTarget");
        AttentionEvents.Remove("E_SpawnCoin");
        AttentionEvents.Remove("E_SpawnBlock");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("E_SpawnTarget");
        AttentionEvents.Add("E_SpawnCoin");
        AttentionEvents.Add("E_SpawnBlock");
    }

    /// <summary>
    /// Each case casts data to SpawnItemArgs, and a different payload type throws an
    /// InvalidCastException. Unlisted event names are ignored.
    /// </summary>
    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "E_SpawnTarget":
                {
                    SpawnItemArgs args = (SpawnItemArgs)data;
                    SpawnTarget(args.Name, args.Parent, args.Position);
                    break;
                }

            case "E_SpawnCoin":
                {
                    SpawnItemArgs args = (SpawnItemArgs)data;
                    SpawnCoin(args.Name, args.Parent, args.Position, args.PositionMoveTo);
                    break;
                }

            case "E_SpawnBlock":
                {
                    SpawnItemArgs args = (SpawnItemArgs)data;
                    SpawnBlock(args.BlockID, args.Parent);
                    break;
                }
        }
    }
}
