using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One character row from the table. StaticData fills every field except moveSpeed.
/// </summary>
public class PlayerInfo
{
	//玩家id
	public int id;
	//玩家名称
	public string name;
	//玩家名称中文
	public string nameCN;
	//玩家移动速度
	public float moveSpeed;
	//玩家价格
	public int price;

}
