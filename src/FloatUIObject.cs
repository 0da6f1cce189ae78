/*
 * Slides the object between its first local position and a point 2000 units up from it, taking 0.3
 * seconds per move; Initialize fixes the first position once.
 */
using UnityEngine;

/// <summary>
/// 表示位置と画面外の間をスライドするパネル。表示位置は最初の位置
/// </summary>
public class FloatUIObject : MonoBehaviour {
	// 最初は画面外に置いておくか
	public bool isOutOnAwake;

	// 画面外の位置（表示位置からのずれ）と、スライドにかける秒数
	Vector3 outOffset = new Vector3(0, 2000, 0);
	float moveTime = 0.3f;

	Vector3 inPosition;
	Vector3 fromPosition;
	Vector3 toPosition;
	float timer;
	bool isInitialized;

	void Awake() {
		Initialize();
	}

	// Awakeより先にForceInなどを受けた時もここで表示位置を決める
	void Initialize() {
		if(isInitialized) {
			return;
		}
		isInitialized = true;
		inPosition = transform.localPosition;
		if(isOutOnAwake) {
			ForceOutImmediate();
		}
	}

	public void ForceIn() {
		Move(inPosition);
	}

	public void ForceOut() {
		Move(inPosition + outOffset);
	}

	public void ForceOutImmediate() {
		ForceOut();
		timer = 0;
		transform.localPosition = toPosition;
	}

	void Move(Vector3 target) {
		Initialize();
		fromPosition = transform.localPosition;
		toPosition = target;
		timer = moveTime;
	}

	void Update() {
		if(timer > 0) {
			timer -= Time.deltaTime;
			// timer / moveTime falls from 1 to 0, so the object moves from fromPosition to
			// toPosition; Lerp clamps, so the last frame lands on the target.
			transform.localPosition = Vector3.Lerp(toPosition, fromPosition, timer / moveTime);
		}
	}
}
