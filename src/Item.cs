/// <summary>
/// 动态物体
/// </summary>

using System;
using UnityEngine;

public class Item : ReusableObject, IReusable
{
    /// <summary>
    /// Dead event.
    /// Dead事件，委托增加Dead，协程延迟删除，触发死亡事件，删除物体
    /// </summary>
    public event Action<Item> Dead;

    protected T GetModel<T>()
        where T : Model
    {
        return MVC.GetModel<T>();
    }

    public override void OnSpawn()
    {

    }

    public override void OnUnspawn()
    {
        // Each pass subtracts the whole invocation list from itself, which leaves null. A reused
        // pooled item therefore starts with no Dead handlers.
        while (Dead != null)
        {
            Dead -= Dead;
        }
    }
}
