/*
 * Builds player records at startup from the CSV rows that DataTools loads. The last row becomes a
 * single lock entry with id -1. The other rows go into a dictionary keyed by their ID column.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class StaticData : Singleton<StaticData>
{
    //锁
    private PlayerInfo         m_playerLock;
    //解锁
    private Dictionary<int, PlayerInfo>    m_playerInfo = new Dictionary<int, PlayerInfo>();

    protected override void Awake()
    {
        base.Awake();
        // DataTools must load before InitPlayerInfo reads row counts and cells.
        DataTools.Init();
	    InitPlayerInfo();
    }

    void InitPlayerInfo()
    {
        // j runs from 1 to the row count. With 5 rows, rows "1" to "4" are stored by ID and row
        // "5" becomes the lock entry; with no rows nothing is built.
        for (int i = DataTools.GetPlayerListLength(), j = 0; j <= i; j++)
        {
            if (j == 0)
            {
                continue;
            }

            if (j == i)  //锁
            {
                // The lock entry's own ID cell is never read; its id is fixed at -1.
                m_playerLock = new PlayerInfo{id = -1,
                                              name = DataTools.GetPlayerName(j),
                                              nameCN = DataTools.GetPlayerNameCN(j),
                                              price = DataTools.GetPlayerPrice(j)};
            }
            else  //未解锁
            {
                int playerID = DataTools.GetPlayerID(j);
                string playerName = DataTools.GetPlayerName(j);
                string playerNameCN = DataTools.GetPlayerNameCN(j);
                int playerPrice = DataTools.GetPlayerPrice(j);
                // Dictionary.Add throws if two rows share an ID.
                m_playerInfo.Add(playerID, new PlayerInfo{id = playerID,
                                                     name = playerName,
                                                     nameCN = playerNameCN,
                                                     price = playerPrice});
            }
        }
    }

    //Get
    public PlayerInfo PlayerLock
    {
        get { return m_playerLock; }
    }
    public Dictionary<int, PlayerInfo> PlayerInfo
    {
        get { return m_playerInfo; }
    }
}
