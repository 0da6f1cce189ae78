/// <summary>
/// 保存用のMasterChild。BGMとSEの番号はSoundManagerのBGM[]とSE[]の番号
/// </summary>
public class StorageManager : MasterChildBase {
	public enum BGM {
		home = 0,
	}

	/// <summary>
	/// Scenes.Master fills SE with 14 sources and BGM with 2, so these values must stay below those
	/// counts.
	/// </summary>
	public enum SE {
		Decide = 4,
		Buy = 5,
		Shaka = 7,
		Get_High = 8,
		Get_Mid = 9,
	}

	public override void InitializeMasterChild() {
		OnEndOfInitializeMasterChild();
	}
}
