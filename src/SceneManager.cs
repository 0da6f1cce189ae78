/*
 * A master child that reports itself ready at once and only logs each scene end it is told of.
 */
using UnityEngine;

/// <summary>
/// シーンの終了を受け取るMasterChild
/// </summary>
public class SceneManager : MasterChildBase {

	public override void InitializeMasterChild() {
		OnEndOfInitializeMasterChild();
	}

	public void CompleteSceneEnd(string sceneName) {
		Debug.Log("Scene End : " + sceneName);
	}
}
