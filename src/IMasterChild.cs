/// <summary>
/// MasterManagerが順番に初期化する子
/// </summary>
public interface IMasterChild {
	void InitializeMasterChild();
	void OnEndOfInitializeMasterChild();
}
