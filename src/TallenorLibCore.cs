/// <summary>
/// ライブラリ共通の名前
/// </summary>
public static class TallenorLibCore {
	/// <summary>
	/// Scenes.Root gives the scene root this name, and button clicks find the root by it.
	/// </summary>
	public const string SceneRootObjectName = "SceneRoot";
	public const string MasterObjectName = "MasterManager";
}
