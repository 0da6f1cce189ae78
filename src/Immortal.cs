/*
 * Finds the master by MasterObjectName on every call; GameObject.Find skips inactive objects, so
 * an inactive master also gives null.
 */
using UnityEngine;

/// <summary>
/// シーンをまたいで残るマスターオブジェクトの上のコンポーネントを返す
/// </summary>
public class Immortal<T> : MonoBehaviour where T : MonoBehaviour {

	// マスターがまだ無いときは null
	public static T GetInstance() {
		GameObject master = GameObject.Find(TallenorLibCore.MasterObjectName);
		if(!master) {
			return null;
		}
		return master.GetComponent<T>();
	}
}
