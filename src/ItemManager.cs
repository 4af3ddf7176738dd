/*
 * View that lays out the targets and recolours them. On EM_Item, Init requests a first target at z
 * 40 and eight more, and each new one is placed a random distance beyond the previous one through
 * passPosZ. Spawning is requested with E_SpawnTarget under this transform, so targets become
 * children that Ev_Item recolours with the palette entry DynamicData.Col_Index selects.
 * CreateCrystal requests a coin that moves from one object to another.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : View
{
    public GameObject m_target;
    public GameObject m_crystal_point;

    /// <summary>
    /// posY is not assigned in this class, so spawns use y = 0.
    /// </summary>
    private float posX;
    private float posY;
    private float posZ;

    private Color32 col;
    private float colorH;

    private Target lastTarget;

    // 左右范围
    private float rangePosX = 6f;

    // 上下范围
    private float rangePosZ = 4f;

    // 距离
    private float distanceZ = 15f;


    /// <summary>
    /// z of the most recently requested target, the base for the next one.
    /// </summary>
    private float passPosZ = 2;
    public float PassPosZ
    {
        get { return passPosZ; }
        set { passPosZ = value; }
    }

    /// <summary>
    /// Both colour arrays are indexed by DynamicData.Col_Index.
    /// </summary>
    [Header("砖块颜色")]public Color[] col_target;
    [Header("砖块变化颜色")]public Color[] col_target_change;
    [Header("死亡颜色")]public Color col_dead;

    public override string Name
    {
        get
        {
            return "V_ItemMrg";
        }
    }

    public void Init()
    {
        passPosZ = 2;

        colorH = UnityEngine.Random.value;

        CreateTarget(true);//首块
        CreateTarget(false,true);//第二块
        for (int i = 0;i < 7;i++)
        {
            CreateTarget();
        }
    }

    public void CreateTarget(bool isFirst = false, bool isSecond = false)
    {

        // 生成位置
        if (isFirst)
        {
            posX = 0;
            posZ = 40;
            passPosZ = posZ;
        }
        else
        {
            // Level 0 gives distanceZ 19 and level 9 gives 15.4.
            posX = Random.Range(-rangePosX, rangePosX);
            if (DynamicData.LEVEL < 10)
            {
                distanceZ = 19 - DynamicData.LEVEL / 2.5f;
            }
            // At level 0 after the first target (passPosZ 40), a jitter of +1 puts the next target
            // at 40 + 1 + 19 = 60, so gaps fall between 15 and 23.
            posZ = Random.Range(-rangePosZ,rangePosZ) + passPosZ  + distanceZ;
            passPosZ = posZ;
        }
        Vector3 spawnPosition = new Vector3(posX, posY, posZ);
        SpawnItemArgs data = new SpawnItemArgs() { Name = "Target", Parent = transform, Position = spawnPosition};
        SendEvent("E_SpawnTarget", data);

    }

    // 设置颜色
    private void ChangeAllChildColor()
    {
        // The Coins child is skipped; every other child needs a Target component, or this throws.
        foreach (Transform item in transform)
        {
            if (item.name == "Coins")
            {
                continue;
            }
            var target = item.GetComponent<Target>();
            // Targets not yet landed on take col_target and landed ones take col_target_change,
            // each over Col_Dur seconds.
            if (!target.IsLand)
            {
                target.OnChangeColor(col_target[DynamicData.Col_Index], DynamicData.Col_Dur);
            }
            else
            {
                target.OnChangeColor(col_target_change[DynamicData.Col_Index], DynamicData.Col_Dur);
            }
        }
    }

    public void CreateCrystal(GameObject currentObj,GameObject nextObj)
    {
        // The coin is parented under the child named Coins, starts at currentObj and is given
        // nextObj's position to move to; when either object is null, no coin is requested.
        if (currentObj != null && nextObj != null)
        {
            SpawnItemArgs data = new SpawnItemArgs() { Name = "CoinPoint", Parent = transform.Find("Coins"), Position = currentObj.transform.position, PositionMoveTo = nextObj.transform.position };
            SendEvent("E_SpawnCoin", data);
        }
        else
        {
            Debug.Log("Next Object is Null");
        }
    }
    public override void UnRegisterEvents()
    {
        AttentionEvents.Remove("EM_Item");
        AttentionEvents.Remove("Ev_Item");
    }

    public override void RegisterEvents()
    {
        AttentionEvents.Add("EM_Item");
        AttentionEvents.Add("Ev_Item");
    }

    /// <summary>
    /// Only the two names added in RegisterEvents are handled; others are ignored.
    /// </summary>
    public override void HandleEvent(string eventName, object data)
    {
        switch (eventName)
        {
            case "EM_Item":
                Init();
                break;
            case "Ev_Item":
                ChangeAllChildColor();
                break;
        }
    }
}
