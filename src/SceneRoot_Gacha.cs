/*
 * Runs the prize-draw scene. Awake hides the back panel at once, refreshes the coin display and
 * sets isInterStitialGacha on StorageColor. On scene begin the panel slides in 0.1 s later.
 * Pressing Pray spends a heart, hides the Back and Pray buttons and starts Prey. Prey plays a swap
 * animation, awards 100, 20 or 5 coins with the matching board, coin sprite, effect and sound, and
 * then shows Close and Back again.
 */
using UnityEngine;
using System.Collections;
using GlobalDefine_Space;

public class SceneRoot_Gacha : SceneRootBase {

	public GameObject PreyButton;
	public GameObject CloseButton;
	public GameObject BackButton;

	public GameObject Prey1;
	public GameObject Prey2;

	// コインボード
	public GameObject G5;
	public GameObject G20;
	public GameObject G100;

	// コインボード
	public GameObject G5C;
	public GameObject G20C;
	public GameObject G100C;

	// エフェクト
	public GameObject G5Effect;
	public GameObject G20Effect;
	public GameObject G100Effect;

	#region implemented abstract members of SceneRootBase
	protected override void SetupOnEvents ()
	{
		onBeginOfScene += () => {
			Debug.Log("OnScenebegin");
			};
	}
	#endregion
	
	void Awake () 
	{
		onBeginOfScene += () => {
			
			Debug.Log("home scene begin");
			DelayInit();
			
		};
		
		GameObject.Find("BackPanel").BroadcastMessage("ForceOutImmediate");
		
		StorageColor sc = Immortal<MasterChildBase>.GetInstance () as StorageColor;
		sc.SetCoin();

		sc.isInterStitialGacha	=	true;

	}
	
	public void DelayInit()
	{
		StartCoroutine( _DelayInit() );
	}

	public IEnumerator _DelayInit()
	{
		yield return new WaitForSeconds(0.1f);
		GameObject.Find("BackPanel").BroadcastMessage("ForceIn");
	}
	
	public	void Update()
	{
	}

	public void OnBackPressed()
	{
		Immortal<MasterManager>.GetInstance ().ChangeScene ("home");
	}

	public void OnPreyPressed()
	{
		// Pray is hidden here and is not re-shown by Prey; only Close and Back come back when the
		// draw ends.
		Immortal<MasterManager>.GetInstance().UseHeart();

		BackButton.SetActive(false);
		PreyButton.SetActive(false);
		StartCoroutine (Prey ());
	}

	/// <summary>
	/// Seven half-second waits, 3.5 s in all, swap Prey1 and Prey2 three times with a shake sound
	/// on each swap to Prey2, then hide both before the draw.
	/// </summary>
	private IEnumerator Prey()
	{
		yield return new WaitForSeconds (0.5f);
		Prey1.SetActive (false);
		Prey2.SetActive (true);
		SoundManager.GetInstance ().StartSE ((int)StorageColor.SE.Shaka);
		yield return new WaitForSeconds (0.5f);
		Prey1.SetActive (true);
		Prey2.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		Prey1.SetActive (false);
		Prey2.SetActive (true);
		SoundManager.GetInstance ().StartSE ((int)StorageColor.SE.Shaka);
		yield return new WaitForSeconds (0.5f);
		Prey1.SetActive (true);
		Prey2.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		Prey1.SetActive (false);
		Prey2.SetActive (true);
		SoundManager.GetInstance ().StartSE ((int)StorageColor.SE.Shaka);
		yield return new WaitForSeconds (0.5f);
		Prey1.SetActive (true);
		Prey2.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		Prey1.SetActive (false);
		Prey2.SetActive (false);

		// The integer Random.Range excludes its upper bound, so rnd is 0, 1 or 2, each equally
		// likely.
		int rnd = Random.Range (0, 3);

		StorageColor sc = Immortal<MasterChildBase>.GetInstance () as StorageColor;

		if( rnd == 0 )
		{
			Instantiate(G100Effect);
			G100.SetActive (true);
			G100C.SetActive (true);
			sc.AddCoin (100);
			SoundManager.GetInstance ().StartSE ((int)StorageColor.SE.Get_High);
		}
		else
		if( rnd == 1 )
		{
			Instantiate(G20Effect);
			G20.SetActive (true);
			G20C.SetActive (true);
			sc.AddCoin (20);
			SoundManager.GetInstance ().StartSE ((int)StorageColor.SE.Get_Mid);
		}
		else
		{
			Instantiate(G5Effect);
			G5.SetActive (true);
			G5C.SetActive (true);
			sc.AddCoin (5);
			// The 5-coin prize uses the same Get_Mid sound as the 20-coin prize.
			SoundManager.GetInstance ().StartSE ((int)StorageColor.SE.Get_Mid);
		}

		CloseButton.SetActive (true);
		BackButton.SetActive (true);
	}
}
