/*
 * Reads a comma-separated text asset from Resources into a dictionary of rows, where each row is a
 * dictionary from header column to cell text. The PlayerInfo table is kept in a static field. Init
 * loads it only while the field is null, and ReleaseData clears it so the next Init reloads it.
 * The getters look rows up by the decimal text of an index, so Init must run first, and a row's
 * first cell must hold that text.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataTools 
{
    public static Dictionary<string, Dictionary<string, string>> dataPlayerInfo = null;
    private const string path = "Assets/Game/Resources/Data/";
    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        if (dataPlayerInfo == null)
        {
            dataPlayerInfo = LoadData(path, "PlayerInfo");
        }
    }

    /// <summary>
    /// 卸载数据
    /// </summary>
    public static void ReleaseData()
    {
        dataPlayerInfo = null;
    }

    /// <summary>
    /// 动态加载csv数据
    /// </summary>
    /// <param name="sPath">读取目标路径</param>
    /// <param name="sName">csv文件名</param>
    public static Dictionary<string, Dictionary<string, string>> LoadData(string sPath, string sName)
    {
        //字典声明
        Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
        //文本声明
        string text = string.Empty;
        // The asset is loaded from Resources at Data/ followed by sName.
        TextAsset asset = (TextAsset)Resources.Load("Data/" + sName, typeof(TextAsset));
        text = asset.ToString();
        //逐行读取赋值--------------------------------

        //截取换行符进行分割为每一行数据
        string[] lines = text.Split('\n');
        //声明一个文本
        string line;
        //标题列 --------------------------------------
        string[] key = null;
        //实体字典 ------------------------------------
        Dictionary<string, string> values = null;


        for (int i = 0; i < lines.Length; i++)
        {
            line = lines[i];
            //判断数据是否为空
            if (line == null || line == string.Empty || line.Length < 3)
            {
                continue;
            }

            //读取第一行标题列-----------
            if (i == 0)
            {
                //长度为‘，’分割后的长度
                int length = line.Split(',').Length;
                //初始化列表长度
                key = new string[length];
                //遍历赋值
                for (int j = 0; j < length; j++)
                {
                    // The first line becomes the header, so cell j of every later row is stored
                    // under key[j].
                    key[j] = line.Split(',')[j];
                }
            }
            //-------正文---------
            else if (i >= 1)
            {
                //声明实体字典
                int length = line.Split(',').Length;
                values = new Dictionary<string, string>();
                //赋值
                for (int j = 0; j < length; j++)
                {
                    // A row with more cells than the header has no key for the extra cells and
                    // throws. A row with fewer cells simply leaves those columns out.
                    values.Add(key[j], line.Split(',')[j]);
                }
                // Each row is keyed by its first cell. Header "ID,Name,NameCN,Price" and row
                // "1,x,y,100" give dic["1"]["Price"] == "100". A repeated first cell throws.
                dic.Add(line.Split(',')[0], values);//------添加数据

            }

        }

        return dic;
    }

    //获取玩家存储文件的长度
    public static int GetPlayerListLength()
    {
        // Counts data rows only, because the header line is never added to the dictionary.
        return dataPlayerInfo.Count;
    }

    //玩家id
    public static int GetPlayerID(int index)
    {
        // Index 3 reads the row whose first cell is "3"; int.Parse throws if the ID cell is not a
        // whole number.
        return int.Parse(dataPlayerInfo[index.ToString()]["ID"].ToString());
    }
    //玩家名称
    public static string GetPlayerName(int index)
    {
        return dataPlayerInfo[index.ToString()]["Name"].ToString();
    }
    //玩家名称中文
    public static string GetPlayerNameCN(int index)
    {
        return dataPlayerInfo[index.ToString()]["NameCN"].ToString();
    }
    //玩家价格
    public static int GetPlayerPrice(int index)
    {
        return int.Parse(dataPlayerInfo[index.ToString()]["Price"].ToString());
    }
}
