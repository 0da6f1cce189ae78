/*
 * Each T has its own static cache. When no active T exists, the result is null and the next call
 * searches again.
 */
using UnityEngine;

/// <summary>
/// シーンに一つだけあるコンポーネントを返す。シーンが変わったら新しいシーンのものを探し直す
/// </summary>
public class SingletonMB<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T GetInstance() {
		// 破棄されたものは null と等しいので、その時は探し直す
		if(!instance) {
			instance = FindObjectOfType(typeof(T)) as T;
		}
		return instance;
	}
}
