/// <summary>
/// Spawn Pool调用接口.
/// </summary>
public interface IReusable {

	// 生成回调
	void OnSpawn();

	// 缓存回调
	void OnUnspawn();
}
