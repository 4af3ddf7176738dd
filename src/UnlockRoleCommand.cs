using System.Linq;
using UnityEngine;

public class UnlockRoleCommand : Controller
{
    public override void Execute(object data)
    {
        UnlockArgs unlockArgs = (UnlockArgs)data;
        GameModel gameModel = GetModel<GameModel>();
        //当前的角色
        gameModel.RoleID = unlockArgs.id;
        if (!gameModel.HaveEnoughCoin)
        {
            return;
        }

        //解锁新的角色
        // With every role owned there is none left to draw, so the chosen role is taken instead.
        if (unlockArgs.isRandom && !Game.Instance.StaticData.PlayerInfo.Values.All(p => Saver.GetRoleOwn(p.id, p.name)))
        {
            int roleIndex = GetRandomRoleIndex();
            gameModel.NewRole = roleIndex;
        }
        else
        {
            gameModel.NewRole = unlockArgs.id;
        }
    }

    /// <summary>
    /// Picks a role index from 1 to Count, since Random.Range excludes its maximum. It retries
    /// until it finds a role that is not owned, so Execute calls it only while one is left.
    /// </summary>
    private int GetRandomRoleIndex()
    {
        int randomIndex = Random.Range(1, Game.Instance.StaticData.PlayerInfo.Count + 1);
        PlayerInfo item = Game.Instance.StaticData.PlayerInfo[randomIndex];
        int itemId = item.id;
        string itemName = item.name;
        if (Saver.GetRoleOwn(itemId, itemName))
        {
            return GetRandomRoleIndex();
        }
        return randomIndex;
    }
}
